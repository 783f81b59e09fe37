/*
 * Serializable visit entry with numeric kind and status codes, a finished flag and its address.
 */
using System.Runtime.Serialization;

namespace Ixlevia.Model
{
  [DataContract]
  public class Visit
  {
    [DataMember]
    public int Kind { get; set; }

    [DataMember]
    public int Status { get; set; }

    [DataMember]
    public bool Finished { get; set; }

    [DataMember]
    public Address Address { get; set; }
  }
}
