/*
 * Reads the game's static tables from binary TextAssets under Resources, one after another in a
 * fixed order, all inside the single method LoadGameData of the partial GameFlow class.
 * TextData.ReadAll runs first. Then each table type gives a file name, LocalizeHelper.GetExcelPath
 * turns it into a resource path, and the asset's bytes pass through a MemoryStream and a
 * WagBinaryReader into that type's static ReadAll. The one local infoAss is reused for every
 * asset, and each asset is unloaded before the next one is loaded. Two DataHelper calls run last,
 * after every table has been read.
 */
using UnityEngine;
using LitJson;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
    /// <summary>
    /// Runs synchronously. Resources.Load blocks until the asset is in memory and nothing here
    /// yields, so the calling frame waits for every table. No exception is caught anywhere. The
    /// first load or read that fails ends the method, every later table stays unread, and the
    /// tables read before it keep what they read.
    /// </summary>
    void LoadGameData()
    {
        // TextData.ReadAll takes no reader and no asset from this method. It runs before any table
        // asset is loaded, so any table ReadAll below that uses TextData finds it already filled.
        TextData.ReadAll();

        // The same four steps repeat for every table below: load, wrap in a stream, read, unload.
        // Resources.Load returns null when no asset exists at the path, and the as cast gives null
        // when the asset is not a TextAsset. In either case infoAss is null, reading infoAss.bytes
        // on the next line throws a NullReferenceException, and the whole load stops.
        TextAsset infoAss = Resources.Load(LocalizeHelper.GetExcelPath(KingdomInfo.GetFilename())) as TextAsset;
        // The stream starts at position zero over the asset's bytes, so KingdomInfo.ReadAll reads
        // the table from its first byte. The stream is only read in this block, never written.
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            // A using with no braces still governs the single statement after it, so ReadAll runs
            // while the reader is open. The inner using closes first, so the reader is disposed
            // before the stream it reads from. Both are disposed even if ReadAll throws.
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                KingdomInfo.ReadAll(reader);
        }
        // The unload comes only after both using blocks have closed, so ReadAll has finished with
        // the bytes before the asset is released. If ReadAll throws, this line is skipped, and so
        // is every later table.
        Resources.UnloadAsset(infoAss);
        // Assigning a new asset to infoAss only drops the local reference. The previous TextAsset
        // is released by the UnloadAsset call just above, not by this reassignment. A new table
        // added to this list needs the same unload before its load, or the earlier asset stays in
        // memory.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(CastleInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                CastleInfo.ReadAll(reader);
        }
		// Example: if CastleInfo.ReadAll throws partway through, the using blocks still dispose
		// its reader and stream. This unload is skipped, so the CastleInfo TextAsset stays loaded,
		// and the exception leaves the method with KingdomInfo filled and HQBuildingInfo and every
		// table after it unread.
		Resources.UnloadAsset(infoAss);
		// The order of these blocks fixes the order in which the tables are filled. A ReadAll that
		// looks up rows of another table can see only the tables read above it, so moving a block
		// changes which tables are already filled when it runs.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(HQBuildingInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                HQBuildingInfo.ReadAll(reader);
        }
		Resources.UnloadAsset(infoAss);
		// Example: if the FarmInfo asset is missing, infoAss becomes null here and infoAss.bytes
		// throws on the next line. KingdomInfo, CastleInfo and HQBuildingInfo keep what they read,
		// while WorkshopInfo and every table after it stay unread. The HQBuildingInfo asset was
		// already unloaded just above, so no asset from this method is left loaded.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(FarmInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                FarmInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// Each ReadAll is called on the type name, so it is a static method. Any value it returns
		// is discarded here, so whatever a table reads can only persist inside that type or in
		// state that type reaches.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(WorkshopInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                WorkshopInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        // Each block builds its own MemoryStream and reader, so no read position carries over from
        // the previous table. A table whose ReadAll stops before the end of its bytes leaves the
        // rest unread without shifting the next table.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(PresidentInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                PresidentInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// The path for each table comes only from that type's GetFilename passed through
		// LocalizeHelper.GetExcelPath. This method adds no prefix, suffix or extension of its own,
		// so renaming a table asset means changing what GetFilename or GetExcelPath returns.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TrainingGroupInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TrainingGroupInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(BarracksInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                BarracksInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// Blocks differ only in the type named on the load line and on the read line. When copying
		// a block for a new table, both names must change together, or one table's asset is handed
		// to another type's ReadAll.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LapInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LapInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(WarehouseInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                WarehouseInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SpyCenterInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SpyCenterInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ShieldFactoryInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ShieldFactoryInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(BowFactoryInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                BowFactoryInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ElephantFactoryInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ElephantFactoryInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(HorseFactoryInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                HorseFactoryInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ShipFactoryInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ShipFactoryInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // HeroInfo is read before HeroExpInfo. If HeroExpInfo.ReadAll looks up HeroInfo rows, they
        // are already filled. A lookup the other way, from HeroInfo.ReadAll into HeroExpInfo,
        // would find it not yet read.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(HeroInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                HeroInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(HeroExpInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                HeroExpInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // RebornInfo is read just before RebornDetailInfo, so the same ordering rule holds:
        // RebornDetailInfo.ReadAll can see RebornInfo's rows, but not the reverse.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(RebornInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                RebornInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(RebornDetailInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                RebornDetailInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(FuncInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                FuncInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(JobInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                JobInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// SoldierInfo is filled before SoldierDetailInfo, so only the detail table's ReadAll can
		// rely on the other already being read.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SoldierInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SoldierInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SoldierDetailInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SoldierDetailInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ResourceTypeInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ResourceTypeInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LienHopInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LienHopInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LienKetInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LienKetInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(HeroStoryInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                HeroStoryInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// ClothesInfo is read before ClothesKindInfo, ClothesStarInfo, ClothesSetInfo and
		// ClothesLevelInfo, in that order. Each of those can see ClothesInfo and the clothes
		// tables above it, and none of them can see the ones below it.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ClothesInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ClothesInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ClothesKindInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ClothesKindInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ClothesStarInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ClothesStarInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ClothesSetInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ClothesSetInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ClothesLevelInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ClothesLevelInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(QualityInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                QualityInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(GemInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                GemInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ItemInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ItemInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// GemSocketInfo is read after both GemInfo and ItemInfo, so both of those are already
		// filled when its ReadAll runs.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(GemSocketInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                GemSocketInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(MapInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                MapInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SkillOfHeroInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SkillOfHeroInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ChienPhapInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ChienPhapInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TerrainInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TerrainInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(AttibuteInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                AttibuteInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SkillOfHeroExpInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SkillOfHeroExpInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(CPDifficultInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                CPDifficultInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(WarlordTitleInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                WarlordTitleInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(GeneralTitleInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                GeneralTitleInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(PveForceInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                PveForceInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(CastleSpecialResourceInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                CastleSpecialResourceInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// ResearchPosInfo, ResearchInfo and ResearchTypeInfo are read in that order.
		// ResearchTypeInfo comes last of the three, so neither of the other two ReadAll calls can
		// find its rows during their own reads.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ResearchPosInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ResearchPosInfo.ReadAll(reader);
        }
			
		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ResearchInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ResearchInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ResearchTypeInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ResearchTypeInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(CostCashInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                CostCashInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(CommomGiftInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                CommomGiftInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SpyCenterInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SpyCenterInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SpyCenterLevel.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SpyCenterLevel.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// Because each asset is unloaded before the next is loaded, infoAss holds at most one
		// table TextAsset at a time, along with the stream and reader of the current block.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(QuestInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                QuestInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(VipInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                VipInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ShopInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ShopInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(MinimumPriceByLevel.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                MinimumPriceByLevel.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(MinimumPriceBySocket.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                MinimumPriceBySocket.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(EventInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                EventInfo.ReadAll(reader);
        }

		Resources.UnloadAsset(infoAss);
		// EventRewardInfo is read directly after EventInfo, so its ReadAll can see EventInfo's
		// rows but not the reverse.
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(EventRewardInfo.GetFilename())) as TextAsset;
		using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                EventRewardInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TutorialStepInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            // The call sits at the same indentation as the using, but a using with no braces still
            // owns the next statement. So TutorialStepInfo.ReadAll runs with the reader open, and
            // the reader and stream are disposed after it.
            using (WagBinaryReader reader = new WagBinaryReader(ms))
            TutorialStepInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TutorialTestInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            // The same holds here despite the different indentation: TutorialTestInfo.ReadAll is
            // the statement the inner using governs.
            using (WagBinaryReader reader = new WagBinaryReader(ms))
           	TutorialTestInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss); 
		infoAss = Resources.Load(LocalizeHelper.GetExcelPath(AgeInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                AgeInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SeasonInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SeasonInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(GuideGroupInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                GuideGroupInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // GuideTabInfo is read after GuideGroupInfo, so the tab table's ReadAll can see the group
        // rows, and the group table's ReadAll cannot see the tabs.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(GuideTabInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                GuideTabInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SaleOffInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SaleOffInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(NewBieQuestInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                NewBieQuestInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // NewBieQuestStepInfo follows NewBieQuestInfo, so the step table is filled second and can
        // see the quest rows.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(NewBieQuestStepInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                NewBieQuestStepInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(GuildFuncInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                GuildFuncInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMCBonusRewardInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMCBonusRewardInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TileInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TileInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMCTitleInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMCTitleInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // TileTypeInfo is read after TileInfo, with LMCTitleInfo between them, so TileInfo.ReadAll
        // runs before TileTypeInfo is filled.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TileTypeInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TileTypeInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMCBossRewardInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMCBossRewardInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMCShopInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMCShopInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMCLogInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMCLogInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TeacherGiftInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TeacherGiftInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(BreakthroughInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                BreakthroughInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TDCRoomInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TDCRoomInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // TDCBossRewardInfo comes right after TDCRoomInfo, so TDCRoomInfo is already filled when
        // the reward table's ReadAll runs.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TDCBossRewardInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TDCBossRewardInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(DacCheLevelInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                DacCheLevelInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMResearchInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMResearchInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMDonationInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMDonationInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(LMShopInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                LMShopInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SealQualityInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SealQualityInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // SealQualityInfo, SealEnchantInfo, SealExpTreeInfo and SealExtraRowInfo are read in that
        // order. Each can see only the seal tables above it, so SealExtraRowInfo is the only one
        // that runs with the other three already filled.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SealEnchantInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SealEnchantInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SealExpTreeInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SealExpTreeInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(SealExtraRowInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                SealExtraRowInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(ArenaShopInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                ArenaShopInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // DacCheMinPriceInfo is read well after DacCheLevelInfo, so DacCheLevelInfo is already
        // filled by the time this one is read.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(DacCheMinPriceInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                DacCheMinPriceInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TetFlowerActionInfo.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TetFlowerActionInfo.ReadAll(reader);
        }

        Resources.UnloadAsset(infoAss);
        // TFlowerTimeLineReward is the last table read, right after TetFlowerActionInfo. A table
        // added after it also needs its own unload before the DataHelper calls.
        infoAss = Resources.Load(LocalizeHelper.GetExcelPath(TFlowerTimeLineReward.GetFilename())) as TextAsset;
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(infoAss.bytes))
        {
            using (WagBinaryReader reader = new WagBinaryReader(ms))
                TFlowerTimeLineReward.ReadAll(reader);
        }

        // Pairs with the load of the last table just above. Without it, that final TextAsset would
        // stay loaded after the method returns, because every other unload sits at the top of the
        // next block.
        Resources.UnloadAsset(infoAss);

        // Runs only after every ReadAll above has finished without throwing, because an exception
        // in any block ends the method first. Moving this call above a block would make it run
        // before that table is filled.
        DataHelper.LoadLMRExpTree();
        // The last step of the method, after LoadLMRExpTree and after every table. Whatever it
        // changes is in place when LoadGameData returns.
        DataHelper.CleanStringPatterns();
    }
}
