/*
 * Base for playable skill data: each instance carries a skill memento and a target avatar, and
 * Apply runs ExecuteSkillEffect. JSkillHelper.Create builds any subclass through its parameterless
 * constructor and fills both properties.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JSkillData_Base : IPlayable
    {
        public JSkillMemento SkillMemento { get; set; }
        public JAvatar TargetPawn { get; set; }
        
        public virtual void Apply()
        {
            ExecuteSkillEffect();
        }

        public virtual void Update(float delta_time)
        {

        }

        public void ExecuteSkillEvent(string event_name)
        {

        }

        public void ExecuteSkillEffect()
        {

        }

        public virtual void Play()
        {

        }

        public virtual void Pause()
        {

        }

        public virtual void Resume()
        {

        }

        public virtual void Stop()
        {

        }

        public virtual void Finish()
        {
            
        }
    } //end of class

    public static class JSkillHelper
    {
        public static T Create<T>(JSkillMemento skill_info, JAvatar target) where T : JSkillData_Base, new()
        {
            // The subclass constructor runs before SkillMemento and TargetPawn are assigned below.
            T skill = new T();
            skill.SkillMemento = skill_info;
            skill.TargetPawn = target;

            return skill;
        }
    } //end of class
} //end of namespace
