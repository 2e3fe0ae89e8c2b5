/*
 * Tests check the presence DiscordRPc builds with and without a signed-in user, and how SetState
 * and Main change its state line.
 */
using DiscordRPC;
using ESC_BRUTAL_V1.LOGIN;
using GALROTIX;
using System;
using System.IO;
using Xunit;

public class DiscordRPcTests : IDisposable
{
    /// <summary>
    /// The client and the user are static and shared, so each test releases the client and clears
    /// the user to start the next one fresh.
    /// </summary>
    public void Dispose()
    {
        DiscordRPc.client.Dispose();
        KeyAuthApp.user_data = null;
    }

    [Fact]
    public void InitializeRPC_NobodySignedIn()
    {
        // A fixed start lets the check below see that the presence takes this timestamp.
        DiscordRPc.rpctimestamp = new Timestamps(new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        DiscordRPc.InitializeRPC();

        RichPresence presence = DiscordRPc.client.CurrentPresence;
        Assert.Equal("USER", presence.Details);
        Assert.Equal(new[] { "Discord", "FREE PANEL" }, Array.ConvertAll(presence.Buttons, b => b.Label));
        Assert.Equal(DiscordRPc.rpctimestamp.Start, presence.Timestamps.Start);
        Assert.Equal("VALNENIA PANEL", presence.Assets.LargeImageText);
    }

    [Fact]
    public void InitializeRPC_SignedIn()
    {
        // 2030-06-15 10:00 UTC: that date from UTC-10 to UTC+13.
        KeyAuthApp.user_data = new UserData { username = "ana", subscriptions = new[] { new Subscription { expiry = "1907748000" } } };
        // The user is set before this call so the presence is built for them.
        DiscordRPc.InitializeRPC();

        Assert.Equal("User : ana", DiscordRPc.client.CurrentPresence.Details);
        Assert.Equal("Expiry Date: 2030-06-15", DiscordRPc.client.CurrentPresence.State);
    }

    [Fact]
    public void SetState_WithAndWithoutWatching()
    {
        DiscordRPc.InitializeRPC();

        DiscordRPc.SetState("menu", true);
        Assert.Equal("Looking at menu", DiscordRPc.client.CurrentPresence.State);
        DiscordRPc.SetState("menu");
        Assert.Equal("menu", DiscordRPc.client.CurrentPresence.State);
    }

    [Fact]
    public void Main_SetsEachLineAsState()
    {
        Console.SetIn(new StringReader("menu\nsettings\n"));
        Program.Main(new[] { "--watching" });

        // Both lines are set in order, so the last one, settings, remains.
        Assert.Equal("Looking at settings", DiscordRPc.client.CurrentPresence.State);
    }
}
