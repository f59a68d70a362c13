/*
 * Defines the record types for game data kept outside the database (rewards, event tool settings,
 * per-user events, web events, billing and event rates), all deriving from JNetData_CustomGameData
 * and overriding Read and Write. Each override calls the base first, so base fields always lead
 * the stream. Only JNetData_gameEvent_user and JNetData_webEvent then read and write fields of
 * their own, in the same order on both sides. The remaining classes only call the base, so their
 * public fields are not carried by these streams.
 */
using System;
using System.IO;

namespace Zensator.Game
{
    //========================================================================================================
    /** 데이터 : 커스텀 데이터 기본 클래스

		DB 밖에 존재하는 파일일인스턴스
		ex) 쿠폰, 이벤트, 과금
	*/
    //----------------------------------------------------------------------------------------------------
    public class JNetData_CustomGameData : JNetData
	{
	}

	//========================================================================================================
	/** 데이터 : 보상 아이템 
	*/
	//----------------------------------------------------------------------------------------------------
	public class JNetData_gameReward : JNetData_CustomGameData
	{
		public int [] ItemCodes;
		public int [] Counts;
		public int Price;
		public int Experience;

		//---------------------------------------------------------------------------------------------
		public override void Read(BinaryReader reader)
		{
			// Only the base fields are read here; ItemCodes, Counts, Price and Experience are left
			// as they are, and Write below matches this by writing only the base.
			base.Read(reader);
		}
		//---------------------------------------------------------------------------------------------
		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);
		}
	}

	//========================================================================================================
	/** 데이터 : 게임 이벤트 서버 툴
	*/
	//----------------------------------------------------------------------------------------------------
	public class JNetData_gameEvent_tool : JNetData_CustomGameData
	{
		public eGameEventToolType	EventType;
		public int					CheckDateType;	// 이벤트 체크 타입
		public DateTime				StartDate;
		public DateTime				EndDate;
		public int Chapter;
		public int Stage;
		public int Level_Min;
		public int Level_Max;
		public string		EventName = "";	        // 몬스터사냥 레벨업
		public string		EventDescription = "";	// 몬스터 사냥하면 레벨업 합니다.(2008.06.11 09:00~17:00) 엘리진듭니다.

		/// <summary>
		/// Starts true on every new instance; nothing in Read or Write changes it.
		/// </summary>
		public bool SuccessCheck = true;

		//---------------------------------------------------------------------------------------------
		public override void Read(BinaryReader reader)
		{
			// EventType, the dates, chapter, stage, level range and texts are not read from the
			// stream; only the base part is.
			base.Read(reader);
		}
		//---------------------------------------------------------------------------------------------
		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);
		}
	}

	//========================================================================================================
	/** 데이터 : 게임 이벤트 개인 DB 이벤트

		G_GAME_EVENT 테이블
	*/
	//----------------------------------------------------------------------------------------------------
	public class JNetData_gameEvent_user : JNetData_CustomGameData
	{
		public long					UserGUID;
		public eGameEventUserType	EventType;
		public string				Description;
		public int					EventData;

		//---------------------------------------------------------------------------------------------
		public override void Read(BinaryReader reader)
		{
			// Field order after the base must mirror Write exactly: Guid (8 bytes), UserGUID (8),
			// EventType (4), Description (length-prefixed string), EventData (4).
			base.Read(reader);

			Guid = reader.ReadInt64();
			UserGUID = reader.ReadInt64();
			// The cast accepts any 32-bit value, including one with no named eGameEventUserType
			// member, so the stream's number is kept as it is.
			EventType = (eGameEventUserType)reader.ReadInt32();
			// BinaryReader.ReadString reads the length prefix written by
			// BinaryWriter.Write(string), so strings of any length round-trip between the two
			// methods.
			Description = reader.ReadString();
			EventData = reader.ReadInt32();
		}

		//---------------------------------------------------------------------------------------------
		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);

			// Guid is written after the base fields, matching where Read takes it back.
			writer.Write(Guid);
			writer.Write(UserGUID);
			// Written as an int so that Read's ReadInt32 followed by the enum cast restores the
			// same value.
			writer.Write((int)EventType);
			// Description has no initializer, so it must be set before Write;
			// BinaryWriter.Write(string) throws ArgumentNullException on null.
			writer.Write(Description);
			writer.Write(EventData);
		}
	}

	//========================================================================================================
	/** 데이터 : 웹 이벤트 
	*/
	//----------------------------------------------------------------------------------------------------
	public class JNetData_webEvent : JNetData_CustomGameData
	{
		public int Type;
		/// <summary>
		/// The string fields start as empty strings so a freshly created instance can be written
		/// without a null string.
		/// </summary>
		public string EventID = "";
		public string Xml_Title = "";
		public string Xml_Content = "";

		//---------------------------------------------------------------------------------------------
		public override void Read(BinaryReader reader)
		{
			base.Read(reader);

			// Read order Type, EventID, Xml_Title, Xml_Content must stay the same as the four
			// writes in Write.
			Type = reader.ReadInt32();
			EventID = reader.ReadString();
			Xml_Title = reader.ReadString();
			Xml_Content = reader.ReadString();
		}
		//---------------------------------------------------------------------------------------------
		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);

			writer.Write(Type);
			writer.Write(EventID);
			writer.Write(Xml_Title);
			writer.Write(Xml_Content);
		}
	}

	//========================================================================================================
	/** 데이터 : 과금 
	*/
	//----------------------------------------------------------------------------------------------------
	public class JNetData_webBilling : JNetData_CustomGameData
	{
		public eWebEventBillingType BillingType;
		public int Price;

		//---------------------------------------------------------------------------------------------
		public override void Read(BinaryReader reader)
		{
			// BillingType and Price are not read; only the base part of the stream is consumed.
			base.Read(reader);
		}
		//---------------------------------------------------------------------------------------------
		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);
		}
	}

	//========================================================================================================
	/** 데이터 : 게임 이벤트 
	*/
	//----------------------------------------------------------------------------------------------------
	public class JNetData_eventData : JNetData_CustomGameData
	{
		public float MonsterAppear;
		public float LegendItemDropValue;

		//---------------------------------------------------------------------------------------------
		public override void Read(BinaryReader reader)
		{
			// MonsterAppear and LegendItemDropValue keep their current values; only the base part
			// is read.
			base.Read(reader);
		}
		//---------------------------------------------------------------------------------------------
		public override void Write(BinaryWriter writer)
		{
			base.Write(writer);
		}
	}
}
