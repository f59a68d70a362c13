/*
 * Holds a live avatar's network state: identity, vitals, attributes, stat blocks and
 * abnormal-state lists, built on JNetData_GamePawn so AvatarID is the pawn id. Static data rows
 * are fetched lazily by key and cached in non-serialized fields. ComputeCharacterState rebuilds
 * BaseStat from the data row, the class attribute formula and the Plus values, then refills or
 * clamps HP, MP and Stun. CopyFrom instead loads stored values from JDBData_Avatar and
 * JDBData_AvatarStat, and CopyInstanceStatusFrom copies combat flags into InstanceInfo.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Avatar : JNetData_GamePawn
    {
		#region PUBLIC_VARIABLE
		public eAvatarControllerType ControllerType;
		public long	UserID = 0;
		public int		AvatarKey     = 0;
		public string	AvatarName;
		public int		Level                   = 0;
		public DateTime	FieldEnterDate;
		public DateTime FieldExitDate;
		public int	MaskFlags				= 0;	///Monster
		public long	ParentId						= 0;	///Monster
		public int		HP                              = 0;    ///monster와 공유
		public int		MP                              = 0;    ///monster와 공유
		public int		Stun                            = 0;    ///monster와 공유
		public int		StunWakeDamage			= 0;	///monster
		public long	Exp							= 0;
		public long	UsedItemID;
		public string	UsedItemActionName;
		[NonSerialized]
		public JDataInfo_Item	UsedItemData;
		public int		Point;
		public int		Trophy;
		public float	GuardValue;
		public int		Max_GuardValue;
		public float	UpdateHPMPTime;
		public float	TargetRunAngle;
		public int		ObjectEventID;

		public int		Str                             = 0;
		public int		Int                             = 0;
		public int		Con                             = 0;
		public int		Wis                             = 0;

		public	int		PlusStr							= 0;
		public	int		PlusInt							= 0;
		public	int		PlusCon							= 0;
		public	int		PlusWis							= 0;

		public	float	SummonLifeTime;
		public	float	SummonParentRate;

		#endregion PUBLIC_VARIABLE

		#region PROPERTY
		/// <summary>
		/// Reading this triggers the lazy avatar row lookup.
		/// </summary>
		public JActionScript ActionScript	=> DataInfo_Avatar.ActionScript;

		public override string Name
		{
			get => AvatarName;
			set => AvatarName = value;
		}
        [NonSerialized]
        protected JDataInfo_Avatar        _dataInfo   = null;
        [NonSerialized]
        protected JDataInfo_AvatarClass    _dataInfoClass = null;

        public JDataInfo_Avatar DataInfo => DataInfo_Avatar;
        [JNonSerialized] // the rows are looked up by AvatarKey on each side
        public JDataInfo_Avatar DataInfo_Avatar
        {
            get {
                // The first read looks the row up and caches it, and an empty AvatarName is then
                // filled from the row's DisplayName. A later change to AvatarKey does not refresh
                // the cached row unless the setter assigns null.
                if (_dataInfo == null) {
                    _dataInfo = JGameDataInfoManager.FindAvatar( AvatarKey );
                    if ( StringExtensions.IsEmpty( AvatarName ) ) {
                        AvatarName  = _dataInfo.DisplayName;
                    }
                }

                return _dataInfo;
            }

            set => _dataInfo = value;
        }

        [JNonSerialized]
        public virtual JDataInfo_AvatarClass DataInfo_AvatarClass
        {
	        get
	        {
		        // Cached after the first lookup; the class key comes from DataInfo, so this also
		        // triggers the avatar row lookup.
		        if ( _dataInfoClass == null )
		        {
			        _dataInfoClass = JGameDataInfoManager.FindAvatarClass( DataInfo.AvatarClassKey );
		        }
		        return _dataInfoClass;
	        }
	        set => _dataInfoClass = value;
        }

        /// <summary>
        /// Adds the instance bonus to the base maximum: 100 plus an IncGuardValue of 20 gives 120.
        /// </summary>
        public int MaxGuardValue => Max_GuardValue + InstanceInfo.IncGuardValue;

        /// <summary>
        /// While AvatarID is 0, reading this assigns a new id from JUniqueID.NewID; later reads
        /// return that id.
        /// </summary>
        public long	ValidAvatarId	{ get { if ( AvatarID == 0 ) AvatarID = JUniqueID.NewID(); return AvatarID; } }
        public long AvatarID
        {
            get => GamePawnID;
            set => GamePawnID = value;
        }

        #endregion PROPERTY

        #region VARIABLE
		public JNetData_Avatar()
		{
			Reset();
		}

		/// <summary>
		/// Restores progress, bonus attributes, item use, summon and guard values with Level at 1;
		/// HP, MP, names and stat blocks are not touched.
		/// </summary>
		public void  Reset()
		{
			Level                           = 1;
			Exp			                    = 0;
			UpdateHPMPTime                  = 0.0f;
			PlusStr                         = 0;
			PlusInt                         = 0;
			PlusCon                         = 0;
			PlusWis                         = 0;
			ObjectEventID                   = 0;
			UsedItemID                      = 0;
			UsedItemData                    = null;
			SummonLifeTime                  = 0.0f;
			SummonParentRate                = 0.0f;
			GuardValue                      = 0.0f;
		}
		#endregion VARIABLE

		public string StartActionName = "";
		public long MaxExp = 100;
		public float MoveSpeedRate = 1.0f;
		public int SkillPoint = 100;
		public int SkillMaxPoint = 500;

		public List<JNetData_AbnormalState>	AttackSelfAbnormalStates	= new List<JNetData_AbnormalState>();
		public List<JNetData_AbnormalState>	AttackTargetAbnormalStates	= new List<JNetData_AbnormalState>();
		public List<JNetData_AbnormalState>	DamageSelfAbnormalStates	= new List<JNetData_AbnormalState>();
		public List<JNetData_AbnormalState>	DamageTargetAbnormalStates	= new List<JNetData_AbnormalState>();
		public Dictionary<eAbnormalStateAntiType, int>	AntiAbnormalStates	= new Dictionary<eAbnormalStateAntiType, int>();

		public string Rank = "D";

		#region BUFFER_METHOD
		public JNetData_AvatarStat	BaseStat		= new JNetData_AvatarStat();
        public JNetData_AvatarStat	PlusStat		= new JNetData_AvatarStat();
		public JNetData_AvatarStat	PercentStat = new JNetData_AvatarStat();

        public int[]					MinDD = new int[2];
		public int[]					MaxDD = new int[2];

		public JNetData_AvatarInstanceStat	InstanceInfo = new JNetData_AvatarInstanceStat();

		public float AttackSpeedRate = 1.0f;

        public void ComputeCharacterState( bool bComputeHPMP )
        {
            // BaseStat is replaced with a clone of the row's defaults on each call, and the fields
            // below then overwrite parts of it.
            BaseStat                = (JNetData_AvatarStat)DataInfo.DefaultStat.Clone( );
			// Attributes are zeroed and rebuilt from level and class, so the Plus values are added
			// exactly once per call.
			Str = Int = Con = Wis  = 0;
			if ( DataInfo_AvatarClass != null )
			{
				// With no class row the formula is skipped, leaving each attribute at its Plus
				// value alone.
				JGameStatFormula.ComputeCharacterState( Level, DataInfo_AvatarClass, ref Str, ref Int, ref Con, ref Wis );
			}

			Str += PlusStr;
			Int += PlusInt;
			Con += PlusCon;
			Wis += PlusWis;

			// HP gains 10 per Con and MP 10 per Wis: default HP 200, PlusStat.HP 0 and Con 12 give
			// 320.
			BaseStat.HP = DataInfo.DefaultStat.HP + PlusStat.HP + (Con * 10);
			BaseStat.MP = DataInfo.DefaultStat.MP + PlusStat.MP + (Wis * 10);

			// With bComputeHPMP the avatar is refilled to the new maxima; otherwise current values
			// are only lowered to fit, never raised.
			if ( bComputeHPMP )
			{
				HP = BaseStat.HP;
				MP = BaseStat.MP;
				Stun = BaseStat.Stun;
			}
			else
			{
				if ( HP > BaseStat.HP ) HP = BaseStat.HP;
				if ( MP > BaseStat.MP ) MP = BaseStat.MP;
				if ( Stun > BaseStat.Stun ) Stun = BaseStat.Stun;
			}

			// Str 15 gives 7 physical damage and Wis 9 gives 4 magic damage; Con and Int feed
			// defence at one point per 5.
			int DDamage = Str / 2;
			int MDamage = (int)(Wis / 2.25f);

			int DDEnchant = Con / 5;
			int MDEnchant = Int / 5;


			BaseStat.MinDD = DataInfo.DefaultStat.MinDD + PlusStat.MinDD + DDamage;
            BaseStat.MaxDD = DataInfo.DefaultStat.MaxDD + PlusStat.MaxDD + DDamage;
			// Both array entries get the same base values; CopyFrom is the path that can load
			// different ones.
			MinDD[1]       = MinDD[0] = BaseStat.MinDD;
			MaxDD[1]       = MaxDD[0] = BaseStat.MaxDD;

            BaseStat.MinMD = DataInfo.DefaultStat.MinMD + PlusStat.MinMD + MDamage;
            BaseStat.MaxMD = DataInfo.DefaultStat.MaxMD + PlusStat.MaxMD + MDamage;

			BaseStat.DDV   = DataInfo.DefaultStat.DDV	+ PlusStat.DDV	+ DDEnchant;
			BaseStat.MDV   = DataInfo.DefaultStat.MDV	+ PlusStat.MDV	+ MDEnchant;

			// Speeds are held as percentages, so an MSP sum of 110 gives a rate of 1.1.
			MoveSpeedRate  = (DataInfo.DefaultStat.MSP + PlusStat.MSP) * 0.01f;
			AttackSpeedRate = (DataInfo.DefaultStat.ASP + PlusStat.ASP) * 0.01f;
		}

		/// <summary>
		/// Loads stored values instead of recomputing: attributes and damage arrays come straight
		/// from dbStat, so dbStat.Damage must be non-null. The speed rates are read from BaseStat
		/// after it copies dbStat.
		/// </summary>
		public void CopyFrom(JDBData_Avatar dbAvatar, JDBData_AvatarStat dbStat)
		{
			HP      = dbAvatar.BasicData.CurrentHP;
			MP      = dbAvatar.BasicData.CurrentMP;
			Level   = dbAvatar.BasicData.Level;
			Exp		= dbAvatar.BasicData.Exp;

			Str = dbStat.STR;
			Int = dbStat.INT;
			Con = dbStat.CON;
			Wis = dbStat.WIS;

			for ( int i = 0; i < 2; ++i )
			{
				MinDD[ i ]	= dbStat.Damage.MinDD[ i ];
				MaxDD[ i ]	= dbStat.Damage.MaxDD[ i ];
			}

			BaseStat.CopyFrom(dbStat);
            MoveSpeedRate   = BaseStat.MSP * 0.01f;
            AttackSpeedRate = BaseStat.ASP * 0.01f;
        }

		/// <summary>
		/// Copies eight modifiers; DamageReduceRate, ManaReduceRate, Skill_CoolTimeRate and
		/// ManaShield in InstanceInfo keep their current values.
		/// </summary>
		public void CopyInstanceStatusFrom(JDBData_AvatarInstanceStatus dbStatus)
		{
			InstanceInfo.ShootRangeRate	= dbStatus.ShootRangeRate;
			InstanceInfo.CastingRate		= dbStatus.CastRate;
			InstanceInfo.PiercingRate	 	= dbStatus.PierceRate;
            InstanceInfo.DisableSkill     = dbStatus.UnableSkill;
			InstanceInfo.SuperArmor		 	= dbStatus.SuperArmor;
			InstanceInfo.Invincible		 	= dbStatus.Invincible;
			InstanceInfo.IncGuardValue	 	= dbStatus.IncGuardValue;
			InstanceInfo.IncRecvGuard	 	= dbStatus.IncRecvGuard;
		}
		#endregion BUFFER_METHOD
	}
}
