using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents a method that takes an invitation and indicates whether to
    /// show the pre 0.9.3 Google Play Games invitation box.  When true
    /// may not result in positive results as this method is no longer supported
    /// by google.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation,
        bool shouldAutoAccept);
}
