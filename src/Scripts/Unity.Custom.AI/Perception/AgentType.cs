/*
 * Declares no values, so only the default zero can occur.
 */
namespace Unity.Custom.AI.Perception
{
	public enum AgentType
	{
	}
}
