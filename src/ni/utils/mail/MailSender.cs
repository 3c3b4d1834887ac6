using System.IO;
using System.Net.Mail;
using TweenEditor;
using UnityEngine;

namespace ni.utils.mail
{
    public static class MailSender
    {
        // no mail server: each letter is written to the pickup folder that the settings name, under the player's folder
        public static void sendExceptionToDevelopers(string description)
        {
            string folder = Path.Combine(Application.persistentDataPath, GameModeRules.getSetting("mailPickupFolder"));
            Directory.CreateDirectory(folder);
            using (var client = new SmtpClient())
            {
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = folder;
                client.Send(GameModeRules.getSetting("mailFrom"), GameModeRules.getSetting("developersMail"),
                    "Exception in build " + ErrorLog.buildVersion, description);
            }
        }
    }
}
