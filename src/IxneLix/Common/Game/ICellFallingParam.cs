/*
 * Defines the start position and integer acceleration handed to a falling process.
 */
namespace IxneLix.Common.Game
{
    public interface ICellFallingParam
    {
        Position StartPos { get; }
        int Acceleration { get; }
    }

}
