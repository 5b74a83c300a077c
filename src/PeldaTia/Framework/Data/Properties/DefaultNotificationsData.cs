/*
 * Serializable notification settings: a repeat count of 20, an interval of 240 minutes (four
 * hours), and an array of title/message templates.
 */
namespace PeldaTia.Framework.Data.Properties
{
    [System.Serializable]
    public class DefaultNotification
    {
        public string title = "helloWorld"; // Заголовок шаблонного сообщения
        public string message = "helloWorld"; // Содержимое шаблонного сообщения
    }

    [System.Serializable]
    public class DefaultNotificationsData
    {
        public int repietCount = 20;
        public int minuteInterval = 240;

        /// <summary>
        /// Starts with a single template whose title and message both hold the placeholder text.
        /// </summary>
        public DefaultNotification[] notificationsVariants = new DefaultNotification[1] { new DefaultNotification() };
    }
}
