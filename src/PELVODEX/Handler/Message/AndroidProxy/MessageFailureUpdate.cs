/*
 * Carries the update-failure value to the intro object's failure handler.
 */
namespace PELVODEX.Handler.Message.AndroidProxy
{
	public class MessageFailureUpdate
	{
		public string reserved;
	}
}
