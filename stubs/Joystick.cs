// Stand-in for Standard Assets' touch Joystick: the stick's position, set by the host.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public Vector2 position;
}
