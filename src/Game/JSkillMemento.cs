
namespace Zensator.Game
{
	/// <summary> 스킬 데이터.
	/// 클라이언트는 전투와 관련한 데이터를 필요로 하지 않으므로,
	/// 필요한 것만 논리적으로 분명하게 합칩니다.
	/// </summary> 
	public class JSkillMemento
	{
	}
} // end of namespace
