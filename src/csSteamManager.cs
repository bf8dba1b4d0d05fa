using Steamworks;
using UnityEngine;

/// <summary>
/// Signs in to Steam for the Steam build. csManager adds it to the "Steam" object, sends Init and
/// waits until m_bInitialized is true.
/// </summary>
public class csSteamManager : MonoBehaviour
{
	public static csSteamManager instance;
	public bool m_bInitialized = false;

	void Awake()
	{
		instance = this;
	}

	void Init()
	{
		m_bInitialized = SteamAPI.Init();
	}
}
