/*
 * Shows a Discord rich presence for the logged-in user. InitializeRPC creates and starts the
 * shared client, builds one presence with two link buttons, the stored timestamps and a large
 * image, then fills its text from the login data. SetState later overwrites only the state line of
 * that same presence and resends it, so InitializeRPC must run first or client and presence are
 * still null.
 */
using DiscordRPC;
using ESC_BRUTAL_V1.LOGIN;
using System;

namespace GALROTIX
{
    internal class DiscordRPc
    {
        public static DiscordRpcClient client;

        /// <summary>
        /// A single presence object is reused by every update; each change mutates it and resends
        /// it whole.
        /// </summary>
        private static RichPresence presence;

        /// <summary>
        /// This is read only once, when the presence is built, so it must be set before
        /// InitializeRPC to appear.
        /// </summary>
        public static Timestamps rpctimestamp { get; set; }

        public static void InitializeRPC()
        {
            client = new DiscordRpcClient("YOUR_DISCORD_APPLICATION_ID");
            client.Initialize();

            Button[] buttons = new Button[]
            {
                new Button
                {
                    Label = "Discord",
                    Url = "https://invite.example/panel"
                },
                new Button
                {
                    Label = "FREE PANEL",
                    Url = "https://invite.example/panel"
                }
            };

            presence = new RichPresence
            {
                Buttons = buttons,

                Timestamps = rpctimestamp,

                Assets = new Assets()
                {
                    LargeImageKey = "https://media0.giphy.com/media/v1.Y2lkPTc5MGI3NjExZzN0eHVrdnp3dmd3dXN1enAzdXRqYWIzdm9mYXN2NWF2c2d3Y3FseCZlcD12MV9pbnRlcm5hbF9naWZfYnlfaWQmY3Q9Zw/rJW4KKEIn3ghaN9rgb/giphy.gif",
                    LargeImageText = "VALNENIA PANEL",
                    SmallImageKey = "",  // Small Image key for status icon
                    SmallImageText = ""    // Small Image text
                }
            };


            client.SetPresence(presence);
            UpdateDiscordPresence();
        }


        /// <summary>
        /// With watching true, "shop" becomes "Looking at shop".
        /// </summary>
        public static void SetState(string state, bool watching = false)
        {
            if (watching)
            {
                state = "Looking at " + state;
            }

            presence.State = state;
            client.SetPresence(presence);
        }

        /// <summary>
        /// With login data, Details shows the username and State the first subscription's expiry
        /// date; without it, a generic label and an empty state.
        /// </summary>
        private static void UpdateDiscordPresence()
        {
            if (KeyAuthApp.user_data != null)
            {
                string username = KeyAuthApp.user_data.username;
                string expirytimestamp = KeyAuthApp.user_data.subscriptions[0].expiry;
                // The expiry is read as Unix seconds, so "86400" becomes 1970-01-02 UTC before
                // local conversion.
                long unixTimeSeconds = long.Parse(expirytimestamp);
                DateTime expiryDate = UnixTimeToDateTime(unixTimeSeconds);
                 
                presence.Details = $"User : {username}";  // Username as the main status
                presence.State = $"Expiry Date: {expiryDate:yyyy-MM-dd}"; // Expiry date as part of the status
            }
            else
            {
                presence.Details = "USER";
                presence.State = "";
            }

            client.SetPresence(presence);
        }

        /// <summary>
        /// The result is converted to local time, so the shown date depends on the machine's time
        /// zone.
        /// </summary>
        private static DateTime UnixTimeToDateTime(long unixTime)
        {
            return DateTime.UnixEpoch.AddSeconds(unixTime).ToLocalTime();
        }

    }
}
