// Stand-in for the host framework's messages: the default sink writes each message to the console.
using System;

namespace torneTec.EIF.Messages.Definitions
{
    public enum MessageType
    {
        ERROR
    }

    public static class Interfaces
    {
        public interface IFMessages
        {
            void AddMessage(MessageType type, string source, string id, string format, params object[] args);
        }

        private class ConsoleMessages : IFMessages
        {
            public void AddMessage(MessageType type, string source, string id, string format, params object[] args)
            {
                Console.WriteLine("{0} {1}: {2}", type, id, string.Format(format, args));
            }
        }

        public static readonly IFMessages IFMessagesDefault = new ConsoleMessages();
    }
}
