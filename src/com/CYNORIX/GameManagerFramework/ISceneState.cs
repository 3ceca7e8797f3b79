namespace com.CYNORIX.GameManagerFramework
{
	/// <summary>
	/// A state of a scene: started, updated and finished by the scene.
	/// </summary>
	public interface ISceneState
	{
		void InitState();
		void UpdateState();
		void FinishState();
	}
}
