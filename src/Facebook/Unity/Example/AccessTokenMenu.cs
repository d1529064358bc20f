/*
 * Draws one button that refreshes the current access token and hands the outcome to the base
 * result handler.
 */
namespace Facebook.Unity.Example
{
    using Facebook.Unity;
    using UnityEngine;

    internal class AccessTokenMenu : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(this.HandleResult);
            }
        }
    }
}
