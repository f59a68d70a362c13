/*
 * Party data serialized by hand through BinaryReader and BinaryWriter, which adds only Guid after
 * the base fields; Dic_Member is not part of this binary form.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JNetData_party : JNetData_CustomGameData
    {
        public IDictionary<long, JNetData_party_user> Dic_Member = new Dictionary<long, JNetData_party_user>();
        public override void Read(BinaryReader reader)
        {
            base.Read(reader);
            
            Guid = reader.ReadInt64();
        }
        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            
            writer.Write(Guid);
        }
    }
}
