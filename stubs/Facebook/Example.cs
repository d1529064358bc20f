// Stand-in for the sign-in SDK's example menus base (Facebook.Unity.Example): MenuBase draws a menu's buttons and
// shows the last result; LogView keeps the log. Host API: LogView.Logs (what was logged).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        protected string Status { get; set; } = "Ready";
        protected string LastResponse { get; set; } = string.Empty;

        protected abstract void GetGui();

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                Status = "No result";
                LastResponse = string.Empty;
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Status = "Error";
                LastResponse = result.Error;
            }
            else if (result.Cancelled)
            {
                Status = "Cancelled";
                LastResponse = result.RawResult;
            }
            else
            {
                Status = "Success";
                LastResponse = result.RawResult;
            }
            LogView.AddLog(result == null ? Status : result.ToString());
        }

        protected void OnGUI()
        {
            GetGui();
            GUILayout.Label("Status: " + Status);
            if (!string.IsNullOrEmpty(LastResponse))
            {
                GUILayout.Label(LastResponse);
            }
        }
    }

    public static class LogView
    {
        public static readonly List<string> Logs = new List<string>();

        public static void AddLog(string log)
        {
            Logs.Add(log);
            Debug.Log(log);
        }
    }
}
