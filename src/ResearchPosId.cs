/// <summary>
/// Research tree slots (ResearchPosInfo keys).
/// </summary>
public enum ResearchPosId {
    // Nothing in the code fixes which slot holds the warehouse research; the first slot.
    WareHouse = ResearchPos.Pos_1_1_1
}
