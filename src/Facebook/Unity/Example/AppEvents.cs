/*
 * Draws a button that logs an unlocked-achievement app event with a description parameter, then
 * sets the status text and writes a log line that points to where this app's results appear.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    using Facebook.Unity;
    using UnityEngine;

    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";
                string costomAppEvent = AppEventName.UnlockedAchievement;
                // A null value means the event has no number to add up.
                float? valueToSum = null;
                Dictionary<string, object> eventParameters = new Dictionary<string, object>();

                // optional:
                eventParameters.Add(AppEventParameterName.Description, "Clicked 'Log AppEvent' button");
                FB.LogAppEvent(costomAppEvent, valueToSum, eventParameters);
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
