/*
 * Serializable discount entry naming a group, subgroup, label and article with a numeric value.
 */
using System.Runtime.Serialization;
using Ixlevia.Model;

namespace Ixlevia.Model
{
  /// <summary>
  /// Under DataContract, only the DataMember-marked properties below are serialized.
  /// </summary>
  [DataContract]
  public class Discount
  {
    [DataMember]
    public string TopGroup { get; set; }

    [DataMember]
    public string SubGroup { get; set; }

    [DataMember]
    public string Label { get; set; }

    [DataMember]
    public string Article { get; set; }

    [DataMember]
    public double Value { get; set; }
  }
}
