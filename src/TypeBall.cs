public enum TypeBall
{
    normal, bomb, arrow, x2, x4, Shake
}
