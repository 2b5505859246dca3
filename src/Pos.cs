/// <summary>
/// Integer grid coordinate with field-by-field equality and a text form that writes x then y with
/// no separator.
/// </summary>
public struct Pos
{
    public int x;
    public int y;

    public Pos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public bool Equal(Pos p_pos)
    {
        if (p_pos.x == x && p_pos.y == y)
        {
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        return string.Format("{0}{1}", x, y);
    }
}
