/*
 * Round-trips the game's static state through SaveLoad in a private temp folder. The three Save
 * calls write the BaseData, PlayerData and GameData files, and the state returned by LoadGame is
 * passed on to LoadBi and LoadPi. The tests also check how older saves rotate into SaveOld, and
 * the AES and LZ4 helpers.
 */
using System;
using System.IO;
using Master;
using Xunit;

public class SaveLoadTests : IDisposable
{
    /// <summary>
    /// Each test gets a fresh folder, because xUnit builds a new instance of the class for every
    /// test, and Dispose deletes that folder afterwards.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "saves-" + Guid.NewGuid().ToString("N"));

    public SaveLoadTests()
    {
        Directory.CreateDirectory(folder + "/SaveOld");
        SaveLoad.save_path_new = folder;
        SaveLoad.save_old_default = 0;
        GameData.BI = new GameData.BaseInfo();
        GameData.PI = new GameData.PlayerInfo();
        GameData.MBOpen.Clear();
        GameData.MissionList.Clear();
    }

    public void Dispose() => Directory.Delete(folder, true);

    static void SaveAll()
    {
        Assert.True(SaveLoad.SaveBi());
        Assert.True(SaveLoad.SavePi());
        Assert.True(SaveLoad.SaveGame());
    }

    /// <summary>
    /// LoadGame returns 0 when the current files load, 1 when it falls back to SaveOld, and -1 when
    /// it starts new defaults, as the tests below expect. LoadBi and LoadPi are then given that
    /// state.
    /// </summary>
    static int LoadAll()
    {
        int state = SaveLoad.LoadGame();
        SaveLoad.LoadBi(state);
        SaveLoad.LoadPi(state);
        return state;
    }

    [Fact]
    public void SavedDataLoadsBack()
    {
        GameData.BI.deadcount = 7;
        GameData.MissionList["5"] = 2;
        GameData.MBOpen["BIN0001"] = 1;
        SaveAll();
        GameData.BI = new GameData.BaseInfo();
        GameData.MissionList.Clear();
        GameData.MBOpen.Clear();

        Assert.Equal(0, LoadAll());

        Assert.Equal(7, GameData.BI.deadcount);
        Assert.Equal(2, GameData.MissionList["5"]);
        Assert.Equal(1, GameData.MBOpen["BIN0001"]);
    }

    [Fact]
    public void SecondSaveRotatesIntoSaveOld_AndLoadFallsBackToIt()
    {
        GameData.BI.deadcount = 1;
        SaveAll();
        GameData.BI.deadcount = 2;
        SaveAll();
        foreach (var name in new[] { "BaseData", "PlayerData", "GameData" })
            Assert.True(File.Exists(folder + "/SaveOld/" + name + "_Old_1"));
        SaveAll();
        Assert.True(File.Exists(folder + "/SaveOld/GameData_OldOld_1"));

        // With the current files gone, loading must come from SaveOld. Its _Old_1 copies hold the
        // second save's deadcount of 2.
        foreach (var name in new[] { "BaseData", "PlayerData", "GameData" })
            File.Delete(folder + "/" + name);
        GameData.BI = new GameData.BaseInfo();

        Assert.Equal(1, LoadAll());
        Assert.Equal(2, GameData.BI.deadcount);
    }

    [Fact]
    public void EmptyFolderStartsNewDefaults()
    {
        Assert.Equal(-1, LoadAll());

        Assert.Equal(1, GameData.BI.quality);
        Assert.Equal(1, GameData.MBOpen["BIN0242"]);
        foreach (var name in new[] { "BaseData", "PlayerData", "GameData" })
            Assert.True(File.Exists(folder + "/" + name));
    }

    [Fact]
    public void EncryptedCompressedDataRoundTrips_AndAWrongKeyFails()
    {
        var clear = new byte[300];
        for (int i = 0; i < clear.Length; i++) clear[i] = (byte)(i % 7);

        var sealedData = SaveLoad.AESEncrypt256(LZ4.compressBuffer(clear, 9, true), "first-key");

        Assert.Equal(clear, LZ4.decompressBuffer(SaveLoad.AESDecrypt256(sealedData, "first-key"), true, 0));
        // The wrong key may make either the decryption or the decompression throw, and ThrowsAny
        // accepts any exception type.
        Assert.ThrowsAny<Exception>(() => LZ4.decompressBuffer(SaveLoad.AESDecrypt256(sealedData, "other-key"), true, 0));
    }
}
