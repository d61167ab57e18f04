/*
 * Named events: handlers are registered under a name and SendEvent calls every handler of that
 * name in the order they were registered. Server replies arrive this way with the reply text in
 * args[0].
 */
using System;
using System.Collections.Generic;

namespace ET
{
    public static class EventMsgMgr
    {
        static Dictionary<string, List<Action<object[]>>> events = new Dictionary<string, List<Action<object[]>>>();

        public static void RegisterEvent(string name, Action<object[]> handler)
        {
            if (!events.TryGetValue(name, out List<Action<object[]>> list))
            {
                list = new List<Action<object[]>>();
                events.Add(name, list);
            }
            list.Add(handler);
        }

        public static void RemoveEvent(string name, Action<object[]> handler)
        {
            if (events.TryGetValue(name, out List<Action<object[]>> list))
            {
                list.Remove(handler);
            }
        }

        public static void SendEvent(string name, params object[] args)
        {
            if (events.TryGetValue(name, out List<Action<object[]>> list))
            {
                //handlers may register or remove handlers while they run
                foreach (Action<object[]> handler in list.ToArray())
                {
                    handler(args);
                }
            }
        }
    }
}
