/*
 * Holds one chat line whose text form is sender and message, with an empty peer id shown as You.
 */
namespace DorleTro.Windows.Models;

public sealed class ArenaChatLine(string peerNodeId, string text)
{
    public string PeerNodeId { get; } = peerNodeId;
    public string Text { get; } = text;
    public override string ToString() => (PeerNodeId.Length == 0 ? "You" : PeerNodeId) + ": " + Text;
}
