public enum typeClick
{
    dragScreen, clickUpScreen, clickPause
}
