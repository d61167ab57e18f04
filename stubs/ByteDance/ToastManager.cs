// Stand-in for the ad mediation SDK: its toast helper (a short message on the phone's screen) and log helper.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public class ToastManager
    {
        public static readonly ToastManager Instance = new ToastManager();

        /// <summary>The last toast shown (null when none since the last EngineLoop.Reset).</summary>
        public string LastToast { get; private set; }
        /// <summary>Every toast shown since the last EngineLoop.Reset, in order.</summary>
        public readonly List<string> Toasts = new List<string>();

        static ToastManager()
        {
            EngineLoop.OnReset += () => { Instance.LastToast = null; Instance.Toasts.Clear(); };
        }

        public void ShowToast(string msg)
        {
            LastToast = msg;
            Toasts.Add(msg);
            Console.WriteLine("[Toast] " + msg);
        }
    }

    public static class Log
    {
        public static void D(string msg) { Debug.Log(msg); }
    }
}
