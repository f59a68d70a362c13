/*
 * Holds a stored stat block and the arithmetic that fills it. SetStatusDefault loads base values
 * from a JDataInfo_Avatar row. The SetStatusDamageDefenceStatusRate overloads fill damage and
 * defence scaled by a rate, either from a data row or from a parent stat block via
 * JGameStatFormula. SetPlayerStatusTotal then folds the four attributes into HP, MP, damage and
 * defence. Damage and Defence are not allocated here, so they must be assigned before any method
 * that touches them runs.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    public class JDBData_AvatarStat : JNetData
    {
        public class NDBCharacterDamage
        {
            /// <summary>
            /// Two parallel entries per bound; every method here writes index 0 and 1 alike.
            /// </summary>
            public Int32[] MinDD = new Int32[ 2 ];
            public Int32[] MaxDD = new Int32[ 2 ];
            public Int32 MinMD = 0;
            public Int32 MaxMD = 0;
            public Int32 IncDDRate = 0;
            public Int32 IncMDRate = 0;

            #region FUNCTION
            /// <summary>
            /// Adds the same flat amount to both entries of both the minimum and maximum physical
            /// damage arrays; a negative amount lowers them.
            /// </summary>
            public void AddDD( Int32 nDamage )
            {
                for ( int i = 0; i < 2; i++ )
                {
                    MinDD[ i ] += nDamage;
                    MaxDD[ i ] += nDamage;
                }
            }

            /// <summary>
            /// Shifts the magic damage range by the same amount at both ends, keeping its width.
            /// </summary>
            public void AddMD( Int32 nDamage )
            {
                MinMD += nDamage;
                MaxMD += nDamage;
            }
            #endregion FUNCTION
        }
        public class NDBCharacterDefence
        {
            public Int32 DDV = 0;
            public Int32 MDV = 0;
            public Int32 IncDDRate = 0;
            public Int32 IncMDRate = 0;
        }

        public Int32 MaxHP = 0;
        public Int32 MaxMP = 0;
        public Int32 STR = 0;
        public Int32 INT = 0;
        public Int32 CON = 0;
        public Int32 WIS = 0;
        public Int32 CRI = 0;
        public Int32 MSP = 0;
        public Int32 ASP = 0;
        public Int32 STN = 0;
        public Int32 HPR = 0;
        public Int32 MPR = 0;
        public NDBCharacterDamage Damage;
        public NDBCharacterDefence Defence;
        public Int32 FDD = 0;
        public Int32 WDD = 0;
        public Int32 EDD = 0;
        public Int32 SDD = 0;
        public Int32 FDV = 0;
        public Int32 WDV = 0;
        public Int32 EDV = 0;
        public Int32 SDV = 0;

        /// <summary>
        /// Zeroes STR, INT, CON and WIS and copies the remaining base values from the row; Damage
        /// and Defence are left untouched.
        /// </summary>
        public void SetStatusDefault( JDataInfo_Avatar pDataInfo )
        {
            this.MaxHP = pDataInfo.DefaultStat.HP;
            this.MaxMP = pDataInfo.DefaultStat.MP;
            this.STR = 0;
            this.INT = 0;
            this.CON = 0;
            this.WIS = 0;
            this.CRI = pDataInfo.DefaultStat.CRI;
            this.MSP = pDataInfo.DefaultStat.MSP;
            // ASP is kept here in tenths and truncated: if the row holds 1.25, this stores 12.
            this.ASP = (Int32)( pDataInfo.DefaultStat.ASP * 10.0f );
            this.STN = pDataInfo.DefaultStat.Stun;
            this.HPR = pDataInfo.DefaultStat.HPR;
            this.MPR = pDataInfo.DefaultStat.MPR;
            this.FDD = pDataInfo.DefaultStat.FDD;
            this.WDD = pDataInfo.DefaultStat.WDD;
            this.EDD = pDataInfo.DefaultStat.EDD;
            this.SDD = pDataInfo.DefaultStat.SDD;
            this.FDV = pDataInfo.DefaultStat.FDV;
            this.WDV = pDataInfo.DefaultStat.WDV;
            this.EDV = pDataInfo.DefaultStat.EDV;
            this.SDV = pDataInfo.DefaultStat.SDV;
        }

        /// <summary>
        /// Sets base damage and defence to the row's values times fParentRate, truncating toward
        /// zero: a MinDD of 105 at rate 0.5 gives 52. Both array entries get the same value.
        /// </summary>
        public void SetStatusDamageDefenceStatusRate( JDataInfo_Avatar pBaseDataInfo, float fParentRate )
        {
            for ( int i = 0; i < 2; i++ )
            {
                this.Damage.MinDD[ i ] = (Int32)( pBaseDataInfo.DefaultStat.MinDD * fParentRate );
                this.Damage.MaxDD[ i ] = (Int32)( pBaseDataInfo.DefaultStat.MaxDD * fParentRate );
            }
            this.Damage.MinMD = (Int32)( pBaseDataInfo.DefaultStat.MinMD * fParentRate );
            this.Damage.MaxMD = (Int32)( pBaseDataInfo.DefaultStat.MaxMD * fParentRate );

            this.Defence.DDV = (Int32)( pBaseDataInfo.DefaultStat.DDV * fParentRate );
            this.Defence.MDV = (Int32)( pBaseDataInfo.DefaultStat.MDV * fParentRate );
        }

        /// <summary>
        /// Derives this block's damage and defence from a parent block through
        /// JGameStatFormula.ComputeChildDamagePercentValue, passing the parent's percent bonuses
        /// converted to fractions.
        /// </summary>
        public void SetStatusDamageDefenceStatusRate( JDBData_AvatarStat pParentStatus, float fParentRate, bool bPvp )
        {
            for ( int i = 0; i < 2; i++ )
            {
                this.Damage.MinDD[ i ] = JGameStatFormula.ComputeChildDamagePercentValue( pParentStatus.Damage.MinDD[ i ], fParentRate, ( pParentStatus.Damage.IncDDRate * 0.01f ) );
                this.Damage.MaxDD[ i ] = JGameStatFormula.ComputeChildDamagePercentValue( pParentStatus.Damage.MaxDD[ i ], fParentRate, ( pParentStatus.Damage.IncDDRate * 0.01f ) );
            }

            // The magic bonus joins the parent's IncMDRate with a term computed from the parent's
            // MaxMP, then scales by 0.01, so a total of 30 becomes 0.3.
            float fIncMDRate = (float)( pParentStatus.Damage.IncMDRate + JGameStatFormula.ComputeMDamageByMaxMp( pParentStatus.MaxMP, bPvp ) );
            fIncMDRate *= 0.01f;

            this.Damage.MinMD = JGameStatFormula.ComputeChildDamagePercentValue( pParentStatus.Damage.MinMD, fParentRate, fIncMDRate );
            this.Damage.MaxMD = JGameStatFormula.ComputeChildDamagePercentValue( pParentStatus.Damage.MaxMD, fParentRate, fIncMDRate );

            this.Defence.DDV = JGameStatFormula.ComputeChildDamagePercentValue( pParentStatus.Defence.DDV, fParentRate, fIncMDRate );
            this.Defence.MDV = JGameStatFormula.ComputeChildDamagePercentValue( pParentStatus.Defence.MDV, fParentRate, fIncMDRate );
        }

        /// <summary>
        /// Turns attributes into bonuses with integer truncation: STR 15 adds 7 to each physical
        /// damage bound, WIS 9 adds 4 to magic damage (9 / 2.25), CON 12 adds 120 HP and 2 physical
        /// defence, INT 10 adds 100 MP and 2 magic defence.
        /// </summary>
        public void SetPlayerStatusTotal()
        {
            Int32 nDD = ( STR / 2 );
            Int32 nMD = (Int32)( WIS / 2.25f );

            Int32 nDDArm = ( CON / 5 );
            Int32 nMDArm = ( INT / 5 );

            Int32 nHP = ( CON * 10 );
            Int32 nMP = ( INT * 10 );

            // Values are added rather than assigned, so calling this twice stacks the bonuses; it
            // belongs after the base values are set.
            this.MaxHP += nHP;
            this.MaxMP += nMP;
            for ( Int32 i = 0; i < 2; i++ )
            {
                this.Damage.MinDD[ i ] += nDD;
                this.Damage.MaxDD[ i ] += nDD;
            }

            this.Damage.MinMD += nMD;
            this.Damage.MaxMD += nMD;

            this.Defence.DDV += nDDArm;
            this.Defence.MDV += nMDArm;
        }
    }
}
