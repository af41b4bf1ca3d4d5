/*
 * Holds three effect prefabs (destroy, level-up, level-pass) behind a static instance assigned in
 * Awake.
 */
using UnityEngine;

public class PSManager : MonoBehaviour {

	private static PSManager instance;

	public GameObject DestroyPS;  //击破特效
	public GameObject LevelUp;  //升级光效
	public GameObject LevelPass;  //通关庆祝
	public static PSManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
}
