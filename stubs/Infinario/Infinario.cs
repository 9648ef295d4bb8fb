// Stand-in for the Infinario analytics SDK, written from the game's calls: nothing leaves the
// machine. Each command the game sends (endpoint and payload) is kept in Sent and written to the log.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Infinario
{
    /// <summary>A request for the analytics server: where it goes and what it carries.</summary>
    public abstract class Command
    {
        public string Cookie { get; set; }
        public string Registered { get; set; }

        public abstract string Endpoint { get; }
        public abstract object JsonPayload { get; }

        /// <summary>The customer's ids: the cookie and, once known, the registered name.</summary>
        public Dictionary<string, object> GetIdsDict()
        {
            Dictionary<string, object> ids = new Dictionary<string, object>();
            if (Cookie != null)
            {
                ids.Add("cookie", Cookie);
            }
            if (Registered != null)
            {
                ids.Add("registered", Registered);
            }
            return ids;
        }
    }

    /// <summary>What the SDK was given to send.</summary>
    public class SentCommand
    {
        public string Endpoint;
        public object Payload;
    }

    public static class Client
    {
        public static readonly List<SentCommand> Sent = new List<SentCommand>();

        public static void Send(Command command)
        {
            object payload = command.JsonPayload;
            Sent.Add(new SentCommand { Endpoint = command.Endpoint, Payload = payload });
            Engine.Notice("analytics " + command.Endpoint + " " + JsonSerializer.Serialize(Plain(payload)));
        }

        private static object Plain(object value)
        {
            System.Collections.IDictionary dict = value as System.Collections.IDictionary;
            if (dict == null)
            {
                return value;
            }
            return dict.Keys.Cast<object>().ToDictionary(k => k.ToString(), k => Plain(dict[k]));
        }
    }
}
