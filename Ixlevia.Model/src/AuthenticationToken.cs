/*
 * Token bundling a user with AgentId, Ashwid and client version, plus nested enums naming login
 * and registration outcomes.
 */
namespace Ixlevia.Model
{
  public class AuthenticationToken
  {
    public enum LoginResult
    {
      Ok,
      NotFound,
      FoundButNoRights,
      FoundButRightsRemoved,
      NoConnection,
    }

    public enum RegisterResult
    {
      AlreadyRegistered,
      Ok,
      Failed
    }

    public UwpUser User { get; set; }

    public int AgentId { get; set; }

    public string Ashwid { get; set; }

    public string ClientVersion { get; set; }

    /// <summary>
    /// A null User prints as empty brackets.
    /// </summary>
    public override string ToString() => $"User: [{User}]; AgentId: [{AgentId}] Ashwid: [{Ashwid}]; ClientVersion: [{ClientVersion}]";
  }
}
