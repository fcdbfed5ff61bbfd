public class CameraManager
{
}
