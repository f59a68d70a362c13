/*
 * Player info panel: OnEnable fills every text field, and SetData_Server2Client writes fixed
 * sample values into JNetdata_PlayerInfomation before formatting them, so nothing here reads from
 * a server. Awake records bar size data that BarCalcultate uses as the full width, and
 * Update_HpBar and Update_MpBar shrink a primary and a secondary bar, the secondary at twice the
 * speed, by the fraction missing from the stored current value. The stored player data is the
 * state shared between the text and bar paths.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
    public class JSubWindow_PlayerInfo : JWindow_base
    {
        /// <summary>
        /// Last values written by SetData_Server2Client; the bar methods read current and maximum
        /// HP and MP from here.
        /// </summary>
        public JNetData_PlayerInfo JNetdata_PlayerInfomation = new JNetData_PlayerInfo();

        /// <summary>
        /// Indexed by ePlayerInfo; a single null entry makes SetData_Server2Client return without
        /// writing anything.
        /// </summary>
        public Text[] InfoText = new Text[(int)ePlayerInfo.Max];
        /// <summary>
        /// Indexed by eKind_Bar; Awake reads only the HpBar entry.
        /// </summary>
        public GameObject[] BarImages = new GameObject[(int)eKind_Bar.Max];

        /// <summary>
        /// Filled once in Awake; BarCalcultate takes vSize.x as the width of a full bar.
        /// </summary>
        public BarOriginalData[] BarOriginalDatas = new BarOriginalData[(int)eKind_Bar.Max];

        public enum eStatus_Calculation
        {
            Increase = 0,   // 증가
            Decrease,       // 감소
            Multiplication, // 곱셈
            Division,       // 나눗셈
            Full,           // 가득
            Empty,          // 비우기
            NONE,           // 꺼짐

        }

        /// <summary>
        /// Max doubles as the array length; OnEnable passes it only as a placeholder, since bAll
        /// makes eData irrelevant.
        /// </summary>
        public enum ePlayerInfo
        {
            HeroName = 0,
            Combat_Power,
            GuildName,
            Hp,
            Mp,
            Exp,
            Lv,

            Max,
        }

        /// <summary>
        /// BarCalcultate treats MpBar and SecondMpBar as mana bars and every other value as health.
        /// </summary>
        public enum eKind_Bar
        {
            HpBar = 0,
            SecondHpBar,
            MpBar,
            SecondMpBar,

            Max,
        }

        [Serializable]
        public class JNetData_PlayerInfo
        {
            public string NickName;    // 캐릭터 이름
            public string LoginID;     // 계정 아이디
            public string GuildName;   // 길드 이름

            public int CombatPower;    // 전투력
            public float CurHp;        // 현재 체력
            public float MaxHp;        // 최대 체력
            public float CurMp;        // 현재 마나
            public float MaxMp;        // 최대 마나
            public float CurExp;       // 현재 경험치
            public float MaxExp;       // 최대 경험치
            public int Lv;                 // 레벨
        }

        /// <summary>
        /// A struct, so Awake assigns its fields directly through the array index rather than
        /// through a copy.
        /// </summary>
        public struct BarOriginalData
        {
            public Vector3 vLocalPos;
            public Vector2 vSize;
        }

        public override void Awake()
        {
            base.Awake();
            Set_OriginalData();

        }

        // Update is called once per frame
        void Update()
        {
        }

        private void Test_KeyInput()
        {
            KeyCode key = KeyCode.O;
            KeyCode key2 = KeyCode.P;

            if (Input.GetKeyUp(key))
            {
            }

            if (Input.GetKeyUp(key2))
            {
            }

        }

        /// <summary>
        /// Runs on each enable, so reopening the panel rewrites every field from the sample values.
        /// </summary>
        public void OnEnable()
        {
            SetData_Server2Client(ePlayerInfo.Max, true);
        }

        /// <summary>
        /// All four entries copy the HpBar image's position and size, so every bar's full width is
        /// the HpBar width at Awake; that image must exist and carry a RectTransform.
        /// </summary>
        private void Set_OriginalData()
        {

            BarOriginalDatas[(int)eKind_Bar.HpBar].vLocalPos = BarImages[(int)eKind_Bar.HpBar].transform.localPosition;
            BarOriginalDatas[(int)eKind_Bar.HpBar].vSize = BarImages[(int)eKind_Bar.HpBar].GetComponent<RectTransform>().sizeDelta;

            BarOriginalDatas[(int)eKind_Bar.SecondHpBar].vLocalPos = BarImages[(int)eKind_Bar.HpBar].transform.localPosition;
            BarOriginalDatas[(int)eKind_Bar.SecondHpBar].vSize = BarImages[(int)eKind_Bar.HpBar].GetComponent<RectTransform>().sizeDelta;

            BarOriginalDatas[(int)eKind_Bar.MpBar].vLocalPos = BarImages[(int)eKind_Bar.HpBar].transform.localPosition;
            BarOriginalDatas[(int)eKind_Bar.MpBar].vSize = BarImages[(int)eKind_Bar.HpBar].GetComponent<RectTransform>().sizeDelta;

            BarOriginalDatas[(int)eKind_Bar.SecondMpBar].vLocalPos = BarImages[(int)eKind_Bar.HpBar].transform.localPosition;
            BarOriginalDatas[(int)eKind_Bar.SecondMpBar].vSize = BarImages[(int)eKind_Bar.HpBar].GetComponent<RectTransform>().sizeDelta;

        }

        /// <summary>
        /// With bAll true, every field is set and all seven texts are written, then the method
        /// returns and eData is ignored; otherwise only the case for eData runs, and an unlisted
        /// value such as Max changes nothing.
        /// </summary>
        public void SetData_Server2Client(ePlayerInfo eData, bool bAll = false)
        {
            // The check runs before any data is set, so a missing text leaves the stored data
            // unchanged as well.
            foreach (var item in InfoText)
            {
                if (null == item)
                    return;
            }
            
            if (bAll == true)
            {
                JNetdata_PlayerInfomation.NickName = "Player";
                JNetdata_PlayerInfomation.LoginID = "JOne";
                JNetdata_PlayerInfomation.CombatPower = 1234567;
                JNetdata_PlayerInfomation.GuildName = "CYBELIA";
                JNetdata_PlayerInfomation.CurHp = 5000;
                JNetdata_PlayerInfomation.MaxHp = 10000;
                JNetdata_PlayerInfomation.CurMp = 5000;
                JNetdata_PlayerInfomation.MaxMp = 10000;
                JNetdata_PlayerInfomation.CurExp = 5000;
                JNetdata_PlayerInfomation.MaxExp = 10000;
                JNetdata_PlayerInfomation.Lv = 100;

                InfoText[(int)ePlayerInfo.HeroName].text = JNetdata_PlayerInfomation.NickName + "(" + JNetdata_PlayerInfomation.LoginID + ")";
                InfoText[(int)ePlayerInfo.Combat_Power].text = JNetdata_PlayerInfomation.CombatPower.ToString();
                InfoText[(int)ePlayerInfo.GuildName].text = JNetdata_PlayerInfomation.GuildName;
                // The int cast truncates the percent: 5000 over 10000 gives 0.5, times 100 is 50,
                // shown as 5000  /  10000(50%).
                InfoText[(int)ePlayerInfo.Hp].text = JNetdata_PlayerInfomation.CurHp.ToString() + "  /  " + JNetdata_PlayerInfomation.MaxHp.ToString()
                    + "(" + ((int)(100 * (JNetdata_PlayerInfomation.CurHp / JNetdata_PlayerInfomation.MaxHp))).ToString() + "%)";
                InfoText[(int)ePlayerInfo.Mp].text = JNetdata_PlayerInfomation.CurMp.ToString() + "  /  " + JNetdata_PlayerInfomation.MaxMp.ToString()
                    + "(" + ((int)(100 * (JNetdata_PlayerInfomation.CurMp / JNetdata_PlayerInfomation.MaxMp))).ToString() + "%)";
                // Experience shows only the percent, for example 5000 of 10000 as 50%.
                InfoText[(int)ePlayerInfo.Exp].text = ((int)(100 * (JNetdata_PlayerInfomation.CurExp / JNetdata_PlayerInfomation.MaxExp))).ToString() + "%";
                InfoText[(int)ePlayerInfo.Lv].text = JNetdata_PlayerInfomation.Lv.ToString();

                return;
            }

            switch (eData)
            {
                case ePlayerInfo.HeroName:
                    {
                        JNetdata_PlayerInfomation.NickName = "Player";
                        JNetdata_PlayerInfomation.LoginID = "JOne";
                        InfoText[(int)ePlayerInfo.HeroName].text = JNetdata_PlayerInfomation.NickName + "(" + JNetdata_PlayerInfomation.LoginID + ")";
                    }
                    break;

                case ePlayerInfo.Combat_Power:
                    {
                        JNetdata_PlayerInfomation.CombatPower = 1234567;
                        InfoText[(int)ePlayerInfo.Combat_Power].text = JNetdata_PlayerInfomation.CombatPower.ToString();

                    }
                    break;

                case ePlayerInfo.GuildName:
                    {
                        JNetdata_PlayerInfomation.GuildName = "CYBELIA";
                        InfoText[(int)ePlayerInfo.GuildName].text = JNetdata_PlayerInfomation.GuildName;

                    }
                    break;

                case ePlayerInfo.Hp:
                    {
                        JNetdata_PlayerInfomation.CurHp = 5000;
                        // This case uses a maximum of 100000, so the text reads 5000  /
                        // 100000(5%), unlike the 10000 set when bAll is true.
                        JNetdata_PlayerInfomation.MaxHp = 100000;

                        InfoText[(int)ePlayerInfo.Hp].text = JNetdata_PlayerInfomation.CurHp.ToString() + "  /  " + JNetdata_PlayerInfomation.MaxHp.ToString() 
                            + "(" + ((int)(100 * (JNetdata_PlayerInfomation.CurHp / JNetdata_PlayerInfomation.MaxHp))).ToString() + "%)";
                    }
                    break;

                case ePlayerInfo.Mp:
                    {
                        JNetdata_PlayerInfomation.CurMp = 5000;
                        JNetdata_PlayerInfomation.MaxMp = 10000;
                        InfoText[(int)ePlayerInfo.Mp].text = JNetdata_PlayerInfomation.CurMp.ToString() + "  /  " + JNetdata_PlayerInfomation.MaxMp.ToString()
                            + "(" + ((int)(100 * (JNetdata_PlayerInfomation.CurMp / JNetdata_PlayerInfomation.MaxMp))).ToString() + "%)";
                    }
                    break;

                case ePlayerInfo.Exp:
                    {
                        JNetdata_PlayerInfomation.CurExp = 5000;
                        JNetdata_PlayerInfomation.MaxExp = 10000;

                        InfoText[(int)ePlayerInfo.Exp].text = ((int)(100 * (JNetdata_PlayerInfomation.CurExp / JNetdata_PlayerInfomation.MaxExp))).ToString() + "%";
                    }
                    break;


                case ePlayerInfo.Lv:
                    {
                        JNetdata_PlayerInfomation.Lv = 100;
                        InfoText[(int)ePlayerInfo.Lv].text = JNetdata_PlayerInfomation.Lv.ToString();
                    }
                    break;

            }

        }


        private void UpdateTime()
        {
        }


        // 타이머 값 확인
        private void Update_Timer(float fTimer)
        {
        }

        /// <summary>
        /// Returns at full health, where nothing is missing; the secondary bar gets speed 2,
        /// shrinking twice as fast per call.
        /// </summary>
        public void Update_HpBar()
        {
            if (JNetdata_PlayerInfomation.CurHp == JNetdata_PlayerInfomation.MaxHp)
                return;

            BarCalcultate(BarImages[(int)eKind_Bar.HpBar], 1, eKind_Bar.HpBar);
            BarCalcultate(BarImages[(int)eKind_Bar.SecondHpBar], 2, eKind_Bar.SecondHpBar);
        }

        public void Update_MpBar()
        {
            float curMp = JNetdata_PlayerInfomation.CurMp;
            float maxMp = JNetdata_PlayerInfomation.MaxMp;

            // Same rule as the HP bars: no change while mana is full.
            if (JNetdata_PlayerInfomation.CurMp == JNetdata_PlayerInfomation.MaxMp)
                return;

            BarCalcultate(BarImages[(int)eKind_Bar.MpBar], 1, eKind_Bar.MpBar);
            BarCalcultate(BarImages[(int)eKind_Bar.SecondMpBar], 2, eKind_Bar.SecondMpBar);
        }

        /// <summary>
        /// Shrinks a bar's width each frame in proportion to the missing HP or MP fraction.
        /// </summary>
        private void BarCalcultate(GameObject go, float fSpeed, eKind_Bar eBar)
        {
            // A missing bar or RectTransform makes the call a no-op.
            if (null == go)
                return;

            RectTransform rTransform = go.GetComponent<RectTransform>();

            if (null == rTransform)
                return;

            // Any bar other than the two mana kinds reads health values.
            bool bMp = (eBar == eKind_Bar.MpBar || eBar == eKind_Bar.SecondMpBar);
            float Cur = bMp ? JNetdata_PlayerInfomation.CurMp : JNetdata_PlayerInfomation.CurHp;
            float Max = bMp ? JNetdata_PlayerInfomation.MaxMp : JNetdata_PlayerInfomation.MaxHp;

            // 반대로 Size 를 지정해줘야 한다
            float Percentage = Cur / Max;

            // Example: Cur 5000 of Max 10000 gives 0.5; with a full width of 200, a 0.02-second
            // frame and speed 1 the width drops by 2, or by 4 at speed 2.
            float Calcultation = (1 - Percentage) * (BarOriginalDatas[(int)eBar].vSize.x) * Time.deltaTime * fSpeed;

            // The width is not clamped, so each call subtracts again from whatever width remains.
            float Size = rTransform.sizeDelta.x - Calcultation;

            rTransform.sizeDelta = new Vector2(Size, rTransform.sizeDelta.y);

            // Position is reset to the origin on every call rather than to the saved vLocalPos.
            go.transform.localPosition = new Vector3(0, 0, 0);
        }

    }

}
