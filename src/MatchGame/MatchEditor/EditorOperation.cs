/*
 * Declares an undoable editor operation with paired Do and Undo methods. It also declares an
 * abstract base whose subclasses act on a position given by X, Y and ChipLayer, with add, remove
 * and layer-change variants.
 */
namespace MatchGame.MatchEditor
{
    public abstract class EditorOperation
    {
        public abstract void Do();

        public abstract void Undo();
    }


    /// <summary>
    /// Carries the cell coordinates and chip layer that the add, remove and layer-change operations
    /// below act on.
    /// </summary>
    public abstract class EditorOperationForClip: EditorOperation
    {
        public int X;
        public int Y;
        public int ChipLayer;
    }

    public class EditorOperationAddChip : EditorOperationForClip
    {
        public override void Do()
        {
            
        }

        public override void Undo()
        {
            
        }
    }

    public class EditorOperationRemoveChip : EditorOperationForClip
    {
        public override void Do()
        {

        }

        public override void Undo()
        {
            
        }
    }

    public class EditorOperationChangeChipLayer : EditorOperationForClip
    {
        public override void Do()
        {

        }

        public override void Undo()
        {

        }
    }
}
