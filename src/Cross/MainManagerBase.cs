using UnityEngine;

namespace Cross
{
	/// <summary>
	/// メイン管理クラスの基底。Awake で Singleton に登録し、Start で Initialize を呼ぶ
	/// </summary>
	public abstract class MainManagerBase : MonoBehaviour
	{
		protected virtual void Awake()
		{
			Singleton<MainManagerBase>.Instance = this;
		}

		void Start()
		{
			Initialize();
		}

		protected abstract void Initialize();

		// 基底では何もしない。派生クラスが base.Update() を呼べるように置いている
		protected virtual void Update()
		{
		}
	}
}
