using UnityEngine;

namespace Zensator.Game
{
/// <summary>
/// Scene singleton; the last Awake to run sets Instance.
/// </summary>
public class JUIManager : MonoBehaviour
{
    public static JUIManager Instance;
	    
	public void Awake()
	{
		Instance = this;
	}

	// Start is called before the first frame update
	public void Start()
	{
	}

	public void OnDestroy()
	{
	}

	public void SetFocusEdit(JUIEdit pEdit)
	{
	}
}
}
