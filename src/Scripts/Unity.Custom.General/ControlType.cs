/*
 * A single control setting, Button, which is also the default zero.
 */
namespace Unity.Custom.General
{
	public enum ControlType
	{
		Button
	}
}
