/// <summary>
/// A grid cell in parentEnemy's local units.
/// </summary>
[System.Serializable]
public struct Pos
{
    public int x, y;
    public Pos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
