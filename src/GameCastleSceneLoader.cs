/// <summary>
/// Load starts downloading the "background" asset bundle; IsFinished is true only once Load has run
/// and that download reports done.
/// </summary>
public class GameCastleSceneLoader : SceneLoader
{
	private AssetBundles.AssetBundleDownloadBundleOperation _downloadOperation;

	public void Load()
	{
		_downloadOperation = AssetBundles.AssetBundleManager.DownLoadAssetBundle("background");
	}

	public void ActiveScene()
	{
	}

	public bool IsFinished()
	{
		return _downloadOperation != null && _downloadOperation.IsDone();
	}
}
