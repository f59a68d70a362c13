namespace Zensator.Game
{
	public abstract class JSkillCustom_base
	{
        /*---------------------
         * 프라이빗 필드
        ---------------------*/
        protected JGamePawn _gamePawn;

		/*---------------------
		 * 프로퍼티
		---------------------*/
		public JGamePawn GamePawn => _gamePawn;
		/// <summary>
		/// Null when the pawn is not a JAvatar; SkillStateManager then throws
		/// NullReferenceException.
		/// </summary>
		public JAvatar Avatar => _gamePawn as JAvatar;
		public virtual JSkillStateManager SkillStateManager => Avatar.SkillStateManager;


		/*---------------------
		 * 퍼블릭 메서드
		---------------------*/
		public virtual void Initialize(JGamePawn gamePawn)
		{
			_gamePawn = gamePawn;
		}

		public virtual void OnUnitEnable() { }
		public virtual void OnUnitDisable() { }

		public virtual void RegisterState(JSkill_prev skill) { }

		/// <summary> JAction에서 Custom_** 처리시에 JSkill_prev의 onTriggerEvent()와 SkillEvent 프로퍼티에서 처리됨. </summary>
		public virtual void RegisterCustomSkillHandler(JSkill_prev skill) { }
		/// <summary> JAction에서 Custom_** 처리시에 JSkill_prev의 onEnter()에서 처리됨. </summary>
		public virtual void InitializeData() { }
		/// <summary> JAction에서 Custom_** 처리시에 JSkill_prev의 Init()에서 처리됨. </summary>
		public virtual void RegisterCustomSkillsHandler()
        {
            // Data is initialized before the unit-enable hook runs; overrides should keep this
            // order.
            InitializeData();
            OnUnitEnable();
        }


    } // end of class
} // end of namespace
