/// <summary>
/// Scene loader that waits for the background bundle to download.
/// </summary>
public class GameCastleSceneLoader : SceneLoader
{
	private AssetBundles.AssetBundleDownloadBundleOperation _downloadOperation;

	public void Load()
	{
	}

	public void ActiveScene()
	{
		// The download starts only here, so IsFinished stays false until this runs.
		_downloadOperation = AssetBundles.AssetBundleManager.DownLoadAssetBundle("background");
	}

	public bool IsFinished()
	{
		// False until the download has been started and has finished.
		return _downloadOperation != null && _downloadOperation.IsDone();
	}
}
