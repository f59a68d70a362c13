using System;
using System.IO;

namespace Zensator.Game
{
	//========================================================================================================
	/** 데이터 : 쿠폰
		G_COUPON 테이블
	*/

	public class JNetData_coupon : JNetData_CustomGameData
	{
		public int		ItemPackageID;	// G_COUPON.IPACK_ID : 몇 번 쿠폰인가.
		public string	ItemCode;		// G_COUPON.ITEM_CD : 쿠폰에 등록된 Guid (사용된 쿠폰을 한번만 사용하기 위해서 체크용)

		//---------------------------------------------------------------------------------------------
		public override void Read(BinaryReader reader)
		{
			// The base fields are read first and the subclass fields follow; Write keeps the same
			// order, so any added field must go in the same position in both.
			base.Read(reader);

			// Guid is read and written here, after the base fields.
			Guid = reader.ReadInt64();
			ItemPackageID = reader.ReadInt32();			
			// ItemCode must not be null on Write, since BinaryWriter.Write(string) throws on null.
			ItemCode = reader.ReadString();
		}

		//---------------------------------------------------------------------------------------------
		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);

			writer.Write(Guid);
			writer.Write(ItemPackageID);
			writer.Write(ItemCode);
		}
	}

    //----------------------------------------------------------------------------------------------------
    public class VtCoupon
    {
        public long                     Guid;               // G_COUPON.COUPON_ID : 쿠폰에 등록된 Guid (사용된 쿠폰을 한번만 사용하기 위해서 체크용)
        public uint                     CouponMdckageID;    // G_COUPON.IPACK_ID : 몇 번 쿠폰인가.
    }
    

	//========================================================================================================
	/** 데이터 : 쿠폰 규칙 (몇번 쿠폰은 아이템이 얼마나 랜덤으로 나오는가)
		G_COUPON_RULE 테이블
	*/
	//----------------------------------------------------------------------------------------------------
	public class VtCouponProbabilityTable
	{
		//---------------------------------------------------------------------------------------------
		// fields
		public uint                 ItemID;
		public float                Probability;
	};

	//========================================================================================================
	/** 데이터 : 캐쉬 아이템 정보
		G_BILLING_ITEM 테이블
	*/
	public class JNetData_billingItem : JNetData_CustomGameData
	{
		public long    UserGUID;
		public int		ItemID;
		public long    CheckParam1;		// 사용처에서 사용하는 변수 Param
		public long    CheckParam2;		// 사용처에서 사용하는 변수 Param
		public long	DateStart;
		public long	DateEnd;

		public override void Read(BinaryReader reader)
		{
			// Field order and widths must match Write exactly: four longs and one int after the
			// base, with ItemID as a 32-bit int.
			base.Read(reader);

			UserGUID = reader.ReadInt64();
			ItemID = reader.ReadInt32();
			CheckParam1 = reader.ReadInt64();
			CheckParam2 = reader.ReadInt64();
			DateStart = reader.ReadInt64();
			DateEnd = reader.ReadInt64();
		}

		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);

			writer.Write(UserGUID);
			writer.Write(ItemID);
			writer.Write(CheckParam1);
			writer.Write(CheckParam2);
			writer.Write(DateStart);
			writer.Write(DateEnd);
		}
	}
}
