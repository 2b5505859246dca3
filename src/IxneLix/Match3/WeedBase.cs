/*
 * Abstract map resource that keeps its grid layer data, its map element and a default
 * removeDuration of 2 seconds; subclasses implement PreRemoveElement, which takes a removal
 * callback.
 */
namespace IxneLix.Match3
{
    using Common.Config;

    public abstract class WeedBase:MapResBase
    {
        public PBMapGridLayer GridLayer;


        public float removeDuration = 2f;

        public MapElement element;

        public abstract void PreRemoveElement(CallbackOnRemove callback);

    }
}
