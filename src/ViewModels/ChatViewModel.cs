/*
 * Plain data holder for one chat entry: avatar image, sender name, message text and a ready-made
 * date string.
 */
namespace ReadyShipper.ViewModels
{
    public class ChatViewModel
    {
        public string AvatarImage { get; set; }

        public string UserName { get; set; }

        public string Message { get; set; }

        public string DateString { get; set; }
    }
}
