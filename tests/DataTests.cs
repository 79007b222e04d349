using System.Collections;
using System.IO;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Xunit;

// LocalDataDAO's rules through LocalDataService on the database made from the shipped script,
// LocalSaveService's settings file and Tools' encrypted files; each test of the data starts in a
// fresh data folder (a first run).
public class DataTests
{
    [Fact]
    public void AFreshDataFolderGetsTheFirstRunDatabaseAndKeepsWhatIsWritten()
    {
        TestGame.Start();
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(-1, player.roleid);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(player.carid));

        player.money = 1234;
        LocalDataService.UpdatePlayerInfo(player);
        // Opening the file again does not run the script again, and it holds the write.
        Assert.Equal(1234L, new SqliteDatabase("static_db.sqlite").ExecuteQuery("select money from playerinfo")[0]["money"]);
    }

    [Fact]
    public void InsertTakesTheNextIdAndUpdateAndDeleteGoByKey()
    {
        TestGame.Start();
        LocalDataService.InsertDyCarInfo(new DyCarInfo { id = 99, st_id = 5, speed = 300.5f });
        DyCarInfo car = LocalDataService.GetDyCarInfoByStId(5);
        Assert.Equal(2, car.id);

        car.star = 3;
        LocalDataService.UpdateDyCar(car);
        Assert.Equal(3, LocalDataService.GetDyCarInfoById(2).star);
        Assert.Equal(300.5f, LocalDataService.GetDyCarInfoById(2).speed);
        Assert.Equal(0, LocalDataService.GetDyCarInfoById(1).star);

        LocalDataService.DeleteDyCarInfo(5);
        Assert.Null(LocalDataService.GetDyCarInfoById(2));
        Assert.NotNull(LocalDataService.GetDyCarInfoById(1));
    }

    [Fact]
    public void QuotesInValuesAreWrittenAndMatched()
    {
        TestGame.Start();
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.teamname = "O'Neil's";
        LocalDataService.UpdatePlayerInfo(player);
        LocalDataService.InsertStMileageRank(new StMileageRank { name = player.teamname, rank = 9 });

        Assert.Equal("O'Neil's", LocalDataService.GetPlayerInfo().teamname);
        Assert.Equal(9, LocalDataService.GetMyStMileageRank("O'Neil's").rank);
    }

    [Fact]
    public void LookupsTakeTheLowestMatchingIdAndAMissingRowIsNull()
    {
        TestGame.Start();
        DyMapInfo map = LocalDataService.GetDyMapInfoById(5);
        map.state = 1;
        LocalDataService.UpdateDyMap(map);
        StFightPointRank[] fightRanks = LocalDataService.GetAllStFightPointRanks();
        StMileageRank[] mileageRanks = LocalDataService.GetAllStMileageRanks();

        Assert.Equal(LocalDataService.GetAllStCarInfo().First(c => c.quality == "S").id, LocalDataService.GetStCarInfoByQuality("S").id);
        Assert.Equal(LocalDataService.GetAllDyMapInfo().First(m => m.state == 1).id, LocalDataService.GetDyMapInfoByState(1).id);
        // Fight point and mileage compare as numbers: the first row at or below the value.
        Assert.Equal(fightRanks.First(r => r.fightpoint <= 10000).id, LocalDataService.GetStFightPointRankByFightPoint(10000).id);
        Assert.Equal(mileageRanks.First(r => r.mileage <= 100).id, LocalDataService.GetStMileageRankByMileage(100).id);
        Assert.Equal(fightRanks[2].id, LocalDataService.GetMyStFightPointRank(fightRanks[2].name).id);

        Assert.Null(LocalDataService.GetStFightPointRankByFightPoint(0));
        Assert.Null(LocalDataService.GetStCarInfoById(50));
    }

    [Fact]
    public void AQueryWithAnAttachedDatabaseReadsThatDatabasesFile()
    {
        TestGame.Start();
        LocalDataService.GetPlayerInfo();
        long[] ids = LocalDataDAO.GetDBOneColumnValues<StCarInfo, long>("select id from s.st_car where id <= 2", DataBaseName.dynamicdb, DataBaseName.staticdb, "s");
        Assert.Equal(new[] { 1L, 2L }, ids);
    }

    // The encrypting writer's file reads back through the decrypting reader as the text written, every line of it.
    [Fact]
    public void AnEncryptedFileReadsBackAsTheTextWritten()
    {
        string file = Path.GetTempFileName();
        Tools.WriteEncryptStringToFile(file, "第一行\n第二行");
        Assert.DoesNotContain("第一行", File.ReadAllText(file));
        Assert.Equal("第一行\n第二行", Tools.ReadDecryptStringFromFile(file));
    }

    [Fact]
    public void TheRankingListsAreOrderedByIdAndStopAtFifty()
    {
        TestGame.Start();
        LocalDataService.InsertStFightPointRank(new StFightPointRank { name = "me", fightpoint = 6540, rank = 47262 });

        Assert.Equal(Enumerable.Range(1, 50), LocalDataService.GetAllStFightPointRanks().Select(r => r.id));
        Assert.Equal(Enumerable.Range(1, 50), LocalDataService.GetAllStMileageRanks().Select(r => r.id));
        Assert.True(LocalDataService.GetMyStFightPointRank("me").id > 50);
    }

    // LocalSaveService reads its file once, in its static constructor, so one test covers its first
    // run (nothing else touches it): the file is made from the shipped asset and each change is saved.
    [Fact]
    public void LocalSaveStartsFromTheShippedSettingsAndSavesEachChange()
    {
        TestGame.Start();
        string file = Path.Combine(Player.DataPath, "LocalSave");
        Assert.False(LocalSaveService.MusicLock);
        Assert.True(File.Exists(file));
        Assert.False(LocalSaveService.SoundLock);
        Assert.Equal("", LocalSaveService.LastGetTime);

        bool told = false;
        LocalSaveService.OnMusicLockChange = () => told = true;
        LocalSaveService.MusicLock = true;
        LocalSaveService.LastGetTime = "2026-12-14";
        IDictionary saved = (IDictionary)Json.Deserialize(File.ReadAllText(file));
        Assert.True(told);
        Assert.Equal(true, saved["musicLock"]);
        Assert.Equal(false, saved["soundLock"]);
        Assert.Equal("2026-12-14", saved["lastGetTime"]);
    }
}
