/*
 * Carries the pre-download value to the intro object's start handler.
 */
namespace PELVODEX.Handler.Message.AndroidProxy
{
	public class MessagePreUpdateDownload
	{
		public string progress;
	}
}
