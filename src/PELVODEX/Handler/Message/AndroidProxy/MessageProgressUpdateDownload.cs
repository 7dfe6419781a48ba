/*
 * Carries a download progress value to the intro object's progress handler.
 */
namespace PELVODEX.Handler.Message.AndroidProxy
{
	public class MessageProgressUpdateDownload
	{
		public string progress;
	}
}
