/*
 * Party member record serialized by hand, with the base fields first and then its own five fields
 * in a fixed order.
 */
using System.IO;

namespace Zensator.Game
{
    public class JNetData_party_user : JNetData_CustomGameData
    {
        public long PartyGUID;

        public long userGUID;
        public string UserNickName;
        public long AvatarType;
        public int HeroType;

        public override void Read(BinaryReader reader)
        {
            base.Read(reader);
            
            // Reads must follow exactly the order Write uses: two Int64 values, a length-prefixed
            // string, an Int64, then an Int32, because any mismatch misaligns every later read.
            PartyGUID = reader.ReadInt64();
            userGUID = reader.ReadInt64();
            UserNickName = reader.ReadString();
            AvatarType = reader.ReadInt64();
            HeroType = reader.ReadInt32();
        }
        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            
            writer.Write(PartyGUID);
            writer.Write(userGUID);
            // BinaryWriter.Write(string) throws ArgumentNullException when UserNickName is null.
            writer.Write(UserNickName);
            writer.Write(AvatarType);
            writer.Write(HeroType);

        }
    }
}
