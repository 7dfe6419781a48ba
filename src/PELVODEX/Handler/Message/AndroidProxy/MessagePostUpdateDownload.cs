/*
 * Carries the download-complete value to the intro object's completion handler.
 */
namespace PELVODEX.Handler.Message.AndroidProxy
{
	public class MessagePostUpdateDownload
	{
		public string progress;
	}
}
