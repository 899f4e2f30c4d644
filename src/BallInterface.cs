public interface BallInterface
{
    TypeBall GetTypeBall();
    void SetPosThis();
}
