/// <summary>
/// What the deploy-workers screen asks of the game: the effect for a worker count and the most
/// workers the building takes.
/// </summary>
public interface IBuildingDeployWorkersUIDelegate {
    long EffectIncVal(CastleModel castleData, int buildingType, float effect);
    long MaxDeployWorkers(CastleModel castleData, int buildingType);
}
