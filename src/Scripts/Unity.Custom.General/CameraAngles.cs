/*
 * A single camera setting, Both, which is also the default zero.
 */
namespace Unity.Custom.General
{
	public enum CameraAngles
	{
		Both
	}
}
