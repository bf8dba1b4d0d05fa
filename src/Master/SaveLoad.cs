/*
 * Persists the game's global state held in GameData as three files under save_path_new (BaseData,
 * PlayerData and GameData). Each file holds BinaryFormatter bytes that are compressed with LZ4 and
 * then AES-encrypted, and loading reverses those steps. Each save method first shifts the existing
 * file into a rotating pair of backups in the SaveOld folder. Each load method falls back to a
 * backup, or, when nothing is found, writes the current in-memory state and reads it straight
 * back. LoadGame also picks the backup slot number in save_old_default, which later saves and
 * loads use. A separate cloud path packs every section into one compressed, unencrypted byte array
 * in save_data, and unpacks it into LoadData for SetCloudDataLoadInit to apply and write back to
 * disk.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Linq;
using System.Collections.Generic;

namespace Master
{
    public class SaveLoad
    {
        /// <summary>
        /// The load methods declare local variables of the same name that hide this field, so their
        /// results are returned rather than stored here.
        /// </summary>
        public static int state_save;

        // 세이브 경로.
        public static string save_path_new = string.Empty;

        // 세이브 암호화 키
        public static string save_key = "SAVE_KEY_PLACEHOLDER";

        /// <summary>
        /// Backup slot number. LoadBi and LoadPi fall back to the *_Old_{value} file, while every
        /// save rotates into slot value + 1. LoadGame recomputes it from the SaveOld folder and may
        /// lower it while searching.
        /// </summary>
        public static int save_old_default = 0;

        #region Save_BaseData_Load_PlayerData
        /// <summary>
        /// Reads BaseData into GameData.BI and returns 0, or -1 when neither BaseData nor
        /// SaveOld/BaseData_Old_{save_old_default} exists. Passing -1 as num_count forces the
        /// current GameData.BI to be saved first and then read back, which is the same path taken
        /// when no file is found.
        /// </summary>
        public static int LoadBi(int num_count)
        {
            int state_save = 0;
            var fileStream = default(Stream);
            int save_old_load = save_old_default;

            // 파일 로드.
            if (File.Exists(save_path_new + "/BaseData"))
                fileStream = new FileStream(save_path_new + "/BaseData", FileMode.Open);

            else if (File.Exists(save_path_new + "/SaveOld/BaseData_Old_" + save_old_load))
                fileStream = new FileStream(save_path_new + "/SaveOld/BaseData_Old_" + save_old_load, FileMode.Open);

            else
                state_save = -1;

            // 파일이 없거나 재호출이 요구되면.
            if (num_count == -1 || state_save == -1)
            {
                // An already opened file is released before SaveBi, so SaveBi can move and rewrite
                // BaseData without the handle held open here.
                if (fileStream != null)
                    fileStream.Dispose();
                SaveBi();
                // Reopens the freshly written BaseData so the rest of the method reads it like any
                // existing save.
                fileStream = new FileStream(save_path_new + "/BaseData", FileMode.OpenOrCreate);
            }

            // 파일 읽어오기.
            var data = new byte[fileStream.Length];
            fileStream.Read(data, 0, (int)fileStream.Length);

            // 복호화 후 압축 풀기.
            data = AESDecrypt256(data, save_key);
            // The order reverses SaveBi: decrypt first, then decompress, then deserialize.
            data = LZ4.decompressBuffer(data, true, 0);

            GameData.BI = (GameData.BaseInfo)FromString<GameData.BaseInfo>(data);

            // Pads helpsub to 40 entries. A loaded array of 25 keeps indices 0 to 24 and gains
            // zeros at 25 to 39, while arrays of 40 or more are left as they are.
            if (GameData.BI.helpsub.Length < 40)
            {
                var templist = new int[GameData.BI.helpsub.Length];

                for (int i = 0; i < templist.Length; i++)
                    templist[i] = GameData.BI.helpsub[i];

                GameData.BI.helpsub = new int[40];
                for (int i = 0; i < templist.Length; i++)
                {
                    GameData.BI.helpsub[i] = templist[i];
                }
            }

            // 파일 조각 반환.
            fileStream.Close();
            fileStream.Dispose();

            // 0 unless no file was found, in which case -1 tells the caller the data came from the
            // current in-memory state.
            return state_save;
        }

        /// <summary>
        /// Writes GameData.BI as a new BaseData after rotating backups, and returns false if
        /// serializing, compressing, encrypting or writing throws.
        /// </summary>
        public static bool SaveBi()
        {
            // With save_old_default at 0 the slot is 1: SaveOld/BaseData_OldOld_1 is deleted,
            // BaseData_Old_1 becomes BaseData_OldOld_1, and BaseData becomes BaseData_Old_1.
            int save_old_save = save_old_default + 1;

            // 존재하는 세이브 파일_3번째 셋팅 -> 삭제.
            if (File.Exists(save_path_new + "/SaveOld/BaseData_OldOld_" + save_old_save))
                File.Delete(save_path_new + "/SaveOld/BaseData_OldOld_" + save_old_save);

            // 존재하는 세이브 파일_2번째 셋팅 -> 이동.
            if (File.Exists(save_path_new + "/SaveOld/BaseData_Old_" + save_old_save))
                File.Move(save_path_new + "/SaveOld/BaseData_Old_" + save_old_save, save_path_new + "/SaveOld/BaseData_OldOld_" + save_old_save);

            // 존재하는 세이브 파일_1번째 셋팅 -> 이동.
            if (File.Exists(save_path_new + "/BaseData"))
                File.Move(save_path_new + "/BaseData", save_path_new + "/SaveOld/BaseData_Old_" + save_old_save);

            // The rotation above runs outside this try, so an exception from File.Delete or
            // File.Move reaches the caller instead of producing false. This includes a missing
            // SaveOld folder when BaseData exists.
            try
            {
                var data = ToString(GameData.BI);

                // 압축 후 암호화.
                data = LZ4.compressBuffer(data, 9, true);
                data = AESEncrypt256(data, save_key);

                // BaseData was just moved away, so OpenOrCreate normally creates a new file here.
                var fileStream = new FileStream(save_path_new + "/BaseData", FileMode.OpenOrCreate);
                fileStream.Write(data, 0, data.Length);

                fileStream.Close();
                fileStream.Dispose();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Save_PlayerData_Load_PlayerData
        /// <summary>
        /// Same flow as LoadBi for PlayerData, but the deserialized SavePITemp fills six GameData
        /// members at once.
        /// </summary>
        public static int LoadPi(int num_count)
        {
            int state_save = 0;
            var fileStream = default(Stream);
            int save_old_load = save_old_default;

            // 파일 로드.
            if (File.Exists(save_path_new + "/PlayerData"))
                fileStream = new FileStream(save_path_new + "/PlayerData", FileMode.Open);

            else if (File.Exists(save_path_new + "/SaveOld/PlayerData_Old_" + save_old_load))
                fileStream = new FileStream(save_path_new + "/SaveOld/PlayerData_Old_" + save_old_load, FileMode.Open);

            else
                state_save = -1;

            // 파일이 없거나 재호출이 요구되면.
            if (num_count == -1 || state_save == -1)
            {
                if (fileStream != null)
                    fileStream.Dispose();
                SavePi();
                fileStream = new FileStream(save_path_new + "/PlayerData", FileMode.OpenOrCreate);
            }

            // 파일 읽어오기.
            var data = new byte[fileStream.Length];
            fileStream.Read(data, 0, (int)fileStream.Length);

            // 복호화 후 압축 풀기.
            data = AESDecrypt256(data, save_key);
            data = LZ4.decompressBuffer(data, true, 0);

            var catalog = (SavePITemp)FromString<SavePITemp>(data);
            GameData.PI = catalog.GDPI;
            GameData.JournalList = catalog.GDJL;
            GameData.AchievementList = catalog.GDAV;
            GameData.MissionList = catalog.GDML;
            GameData.DI = catalog.GDDI;
            GameData.SupplyList = catalog.GDSI;

            // DI and SupplyList are replaced with empty instances when the deserialized catalog
            // holds null for them, so both are non-null after every successful load.
            if(GameData.DI == null)
            {
                GameData.DI = new GameData.DefenceInfo();
            }

            if(GameData.SupplyList == null)
            {
                GameData.SupplyList = new List<GameData.SupplyInfo>();
            }

            // 파일 조각 반환.
            fileStream.Close();
            fileStream.Dispose();

            return state_save;
        }

        // 플레이어 정보 저장.
        public static bool SavePi()
        {
            // Same three-step rotation as SaveBi, applied to the PlayerData names.
            int save_old_save = save_old_default + 1;
            
            // 존재하는 세이브 파일_3번째 셋팅 -> 삭제.
            if (File.Exists(save_path_new + "/SaveOld/PlayerData_OldOld_" + save_old_save))
                File.Delete(save_path_new + "/SaveOld/PlayerData_OldOld_" + save_old_save);

            // 존재하는 세이브 파일_2번째 셋팅 -> 이동.
            if (File.Exists(save_path_new + "/SaveOld/PlayerData_Old_" + save_old_save))
                File.Move(save_path_new + "/SaveOld/PlayerData_Old_" + save_old_save, save_path_new + "/SaveOld/PlayerData_OldOld_" + save_old_save);

            // 존재하는 세이브 파일_1번째 셋팅 -> 이동.
            if (File.Exists(save_path_new + "/PlayerData"))
                File.Move(save_path_new + "/PlayerData", save_path_new + "/SaveOld/PlayerData_Old_" + save_old_save);

            try
            {
                var catalog = new SavePITemp { GDPI = GameData.PI, GDJL = GameData.JournalList, GDAV = GameData.AchievementList, GDML = GameData.MissionList, GDDI = GameData.DI, GDSI = GameData.SupplyList};
                var data = ToString(catalog);

                // 압축 후 암호화.
                data = LZ4.compressBuffer(data, 9, true);
                data = AESEncrypt256(data, save_key);

                var fileStream = new FileStream(save_path_new + "/PlayerData", FileMode.OpenOrCreate);
                fileStream.Write(data, 0, data.Length);

                fileStream.Close();
                fileStream.Dispose();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
		#endregion
        
        // SaveOld 폴더에서 가장 최신 백업 파일을 로드하기 위함.
        #region Save_GameData_Load_GameData
        public static int LoadGame()
        {
            // SaveOld 폴더 내 "GameData_Old"라는 문구가 들어가는 파일 이름을 리스트에 추가.
            var list_sort = Directory.GetFiles(save_path_new + "/SaveOld").ToList();

            // Reduces each full path to a bare file name. The folder prefix is stripped, then
            // Remove(0, 1) drops the separator left in front, so the entry for
            // SaveOld/GameData_Old_2 becomes "GameData_Old_2".
            for (int i = 0; i < list_sort.Count; i++)
            {
                list_sort[i] = list_sort[i].Replace(save_path_new + "/SaveOld", "");
                list_sort[i] = list_sort[i].Remove(0, 1);
            }

            // Only the count of GameData_Old_ names is used below, as the upper bound of slot
            // numbers tried; .meta files are excluded from that count.
            var list_compare = list_sort.Where(item => item.Contains("GameData_Old_") && !item.Contains(".meta")).ToList();

            // Picks the highest slot n from 1 to list_compare.Count for which GameData_Old_n,
            // BaseData_Old_n and PlayerData_Old_n all exist. For example, with GameData_Old_1 and
            // GameData_Old_2 listed and all three kinds present for both, save_old_default ends at
            // 2. If no slot qualifies, the value is left unchanged.
            for (int i = 0; i < list_compare.Count; i++)
            {
                for (int j = 0; j < list_sort.Count; j++)
                {
                    //SaveOld 폴더 내에 GameData_Old_숫자형식으로 저장된 파일이 존재하면
                    if (list_sort.Contains("GameData_Old_" + (i + 1)))
                    {
                        //SaveOld 폴더 내에 BaseData_Old_숫자형식으로 저장된 파일이 존재하면
                        if (list_sort.Contains("BaseData_Old_" + (i + 1)))
                        {
                            // SaveOld 폴더 내에 PlayerData_Old_숫자형식으로 저장된 파일이 존재하면
                            if (list_sort.Contains("PlayerData_Old_" + (i + 1)))
                            {
                                // 해당 파일 이름의 숫자 부분을 save_old_default에 저장 후 반복문 종료
                                save_old_default = i + 1;
                                // Leaves only the inner loop, so a later i that also matches
                                // overwrites this slot number.
                                break;
                            }
                        }
                    }
                }
            }

            int state_save = 0;
            var fileStream = default(Stream);

            // 파일 로드.
            if (File.Exists(save_path_new + "/GameData"))
                fileStream = new FileStream(save_path_new + "/GameData", FileMode.Open);

            // SaveOld 폴더 내에 GameData_Old_숫자형식으로 저장된 파일이 존재하면 해당 파일 로드
            else
            {
                // Without a main GameData file, searches backwards from save_old_default for the
                // newest GameData_Old_ file. If slot 2 is missing but slot 1 exists, slot 1 is
                // opened and save_old_default stays lowered to 1.
                while (true)
                {
                    if (File.Exists(save_path_new + "/SaveOld/GameData_Old_" + save_old_default))
                    {
                        fileStream = new FileStream(save_path_new + "/SaveOld/GameData_Old_" + save_old_default, FileMode.Open);
                        state_save = save_old_default;
                        break;
                    }

                    else if (save_old_default <= 0)
                    {
                        // Reached only once slot 0 has also been checked and found missing.
                        state_save = -1;
                        break;
                    }

                    save_old_default -= 1;
                }
            }

            // 파일이 없으면.
            if (state_save == -1)
            {
                // Forces the listed special buildings open before the first GameData file is
                // written, so the fresh save already contains them.
                SpeBuildingInit();

                // After the failed search save_old_default is at most 0, so this save rotates into
                // slot 1 when it started at 0.
                SaveGame();
                fileStream = new FileStream(save_path_new + "/GameData", FileMode.OpenOrCreate);
            }

            // 파일 읽어오기.
            var data = new byte[fileStream.Length];
            fileStream.Read(data, 0, (int)fileStream.Length);

            // 복호화 후 압축 풀기.
            data = AESDecrypt256(data, save_key);
            data = LZ4.decompressBuffer(data, true, 0);

            var catalog = (SaveGameTemp)FromString<SaveGameTemp>(data);
            GameData.EI = catalog.GDEI;
            GameData.AI = catalog.GDAI;
            GameData.MapDic = catalog.GDMI;
            GameData.BuildingDic = catalog.GDBI;
            GameData.CharDic = catalog.GDCI;
            GameData.ItemDic = catalog.GDII;
            GameData.MBOpen = catalog.GDMB;

            // 파일 조각 반환.
            fileStream.Close();
            fileStream.Dispose();

            // Returns 0 when the main GameData file was read, the backup slot number when a
            // SaveOld copy was used, or -1 when the file had to be created. A backup found in slot
            // 0 also returns 0.
            return state_save;
        }

        // 게임 정보 저장.
        public static bool SaveGame()
        {
            System.GC.Collect();
            int save_old_save = save_old_default + 1;

            // 존재하는 세이브 파일_3번째 셋팅 -> 삭제.
            if (File.Exists(save_path_new + "/SaveOld/GameData_OldOld_" + save_old_save))
                File.Delete(save_path_new + "/SaveOld/GameData_OldOld_" + save_old_save);

            // 존재하는 세이브 파일_2번째 셋팅 -> 이동.
            if (File.Exists(save_path_new + "/SaveOld/GameData_Old_" + save_old_save))
                File.Move(save_path_new + "/SaveOld/GameData_Old_" + save_old_save, save_path_new + "/SaveOld/GameData_OldOld_" + save_old_save);

            // 존재하는 세이브 파일_1번째 셋팅 -> 이동.
            if (File.Exists(save_path_new + "/GameData"))
                File.Move(save_path_new + "/GameData", save_path_new + "/SaveOld/GameData_Old_" + save_old_save);

            try
            {
                var catalog = new SaveGameTemp { GDEI = GameData.EI, GDAI = GameData.AI, GDMI = GameData.MapDic, GDBI = GameData.BuildingDic, GDCI = GameData.CharDic, GDII = GameData.ItemDic, GDMB = GameData.MBOpen};
                var data = ToString(catalog);

                // 압축 후 암호화.
                data = LZ4.compressBuffer(data, 9, true);
                data = AESEncrypt256(data, save_key);

                // Unlike the other two save methods, this uses FileMode.Create, which truncates
                // any file already at the path.
                var fileStream = new FileStream(save_path_new + "/GameData", FileMode.Create);
                fileStream.Write(data, 0, data.Length);

                fileStream.Close();
                fileStream.Dispose();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
		#endregion

        #region New_Sep_Building_Open_Init
        // 특수 건물 강제 개방.
        public static void SpeBuildingInit()
        {
            // The codes are used as MBOpen keys. Setting through the indexer adds missing keys and
            // overwrites existing ones, so a code listed twice just sets the same entry again.
            List<string> list_spe = new List<string>();

            list_spe.Add("BIN0242");
            list_spe.Add("BIN0610");
            list_spe.Add("BIN0050");
            list_spe.Add("BIN0200");
            list_spe.Add("BIN0350");
            list_spe.Add("BIN0661");
            list_spe.Add("BIN0601");
            list_spe.Add("BIN0192");
            list_spe.Add("BIN0502");
            list_spe.Add("BIN0111");
            list_spe.Add("BIN0093");
            list_spe.Add("BIN0571");
            list_spe.Add("BIN0152");
            list_spe.Add("BIN0152");
            list_spe.Add("BIN0122");
            list_spe.Add("BIN0670");
            list_spe.Add("BIN0720");
            list_spe.Add("BIN0620");
            list_spe.Add("BIN0060");
            list_spe.Add("BIN0171");
            list_spe.Add("BIN0023");
            list_spe.Add("BIN0330");
            list_spe.Add("BIN0440");
            list_spe.Add("BIN0492");
            list_spe.Add("BIN0212");
            list_spe.Add("BIN0163");
            list_spe.Add("BIN0711");
            list_spe.Add("BIN0150");
            list_spe.Add("BIN0300");
            list_spe.Add("BIN0730");
            list_spe.Add("BIN0390");

            // Requires GameData.MBOpen to be non-null. Every listed code ends up with the value 1,
            // whatever it held before.
            for (int i = 0; i < list_spe.Count; i++)
                GameData.MBOpen[list_spe[i]] = 1;
        }
        #endregion

        #region Save_CloudData_Load_CloudData

        #region Set
        /// <summary>
        /// Holds the compressed cloud snapshot. SetCloudData writes it, and SetCloudDataLoad
        /// replaces it in place with its decompressed form. An empty array means there is nothing
        /// to load.
        /// </summary>
        public static byte[] save_data = new byte[0];
        #endregion

        #region Save
        /// <summary>
        /// Bundles every section, BaseInfo included, into one SaveDataTemp and compresses it; no
        /// encryption is applied here. On failure save_data keeps its previous contents and false
        /// is returned.
        /// </summary>
        public static bool SetCloudData()
		{
			try
			{
				var data = ToString(new SaveDataTemp { GDBIO = GameData.BI, GDPI = GameData.PI, GDJL = GameData.JournalList, GDAV = GameData.AchievementList, GDML = GameData.MissionList, GDEI = GameData.EI, GDAI = GameData.AI, GDMI = GameData.MapDic, GDBI = GameData.BuildingDic, GDCI = GameData.CharDic, GDII = GameData.ItemDic, GDMB = GameData.MBOpen, GDDI = GameData.DI, GDSI = GameData.SupplyList});
								
				//압축
				data = LZ4.compressBuffer(data, 9, true);
				
				save_data = data;
                return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion
		
        #region Load
		public static SaveDataTemp LoadData = new SaveDataTemp();
		/// <summary>
		/// Turns save_data into LoadData. LoadData is null when save_data is empty or when
		/// decompressing or deserializing throws. SetCloudDataLoadInit reads LoadData without a
		/// null check, so it needs a non-null result from here.
		/// </summary>
		public static void SetCloudDataLoad()
		{
            try
            {
                if (save_data.Length != 0)
				{
					//압축해제
					save_data = LZ4.decompressBuffer(save_data, true, 0);
					
					LoadData = (SaveDataTemp)FromString<SaveDataTemp>(save_data);
				}
				else
				{
					LoadData = null;
				}
            }
            catch(Exception)
            {
                LoadData = null;
            }
		}
        #endregion
		
		#region Load_Init
		/// <summary>
		/// Copies every LoadData section into GameData, then writes all three save files, each
		/// rotating its own backups. DI and SupplyList are taken as loaded, without the null
		/// replacement that LoadPi applies.
		/// </summary>
		public static void SetCloudDataLoadInit()
		{
            //데이터를 가져와서 적용하는 작업 수행
            GameData.BI = LoadData.GDBIO;
            GameData.PI = LoadData.GDPI;
            GameData.JournalList = LoadData.GDJL;
            GameData.AchievementList = LoadData.GDAV;
            GameData.MissionList = LoadData.GDML;
            GameData.EI = LoadData.GDEI;
            GameData.AI = LoadData.GDAI;
            GameData.MapDic = LoadData.GDMI;
            GameData.BuildingDic = LoadData.GDBI;
            GameData.CharDic = LoadData.GDCI;
            GameData.ItemDic = LoadData.GDII;
            GameData.MBOpen = LoadData.GDMB;
            GameData.DI = LoadData.GDDI;
            GameData.SupplyList = LoadData.GDSI;

            // 로드한 정보 세이브
			SaveBi();
            SavePi();
            SaveGame();
		}
		#endregion

        #endregion

        /// <summary>
        /// Marked Serializable for BinaryFormatter. It is the on-disk shape of PlayerData, so
        /// renaming or retyping fields changes what existing files deserialize into.
        /// </summary>
        [Serializable]
        public class SavePITemp
        {
            public GameData.PlayerInfo GDPI;
            public Dictionary<string, int> GDJL;
            public Dictionary<string, GameData.AchievementInfo> GDAV;
            public Dictionary<string, int> GDML;
            public GameData.DefenceInfo GDDI;
            public List<GameData.SupplyInfo> GDSI;
        }

        /// <summary>
        /// The on-disk shape of GameData, filled by SaveGame and unpacked by LoadGame.
        /// </summary>
        [Serializable]
        public class SaveGameTemp
        {
            public GameData.EnvironmentInfo GDEI;
            public GameData.AdInfo GDAI;
            public Dictionary<string, GameData.MapInfo> GDMI;
            public Dictionary<string, GameData.BuildingInfo> GDBI;
            public Dictionary<string, GameData.CharacterInfo> GDCI;
            public Dictionary<string, GameData.ItemInfo> GDII;
            public Dictionary<string, int> GDMB;
        }

        /// <summary>
        /// Union of the BaseData, PlayerData and GameData contents, used only for the cloud byte
        /// array.
        /// </summary>
        [Serializable]
        public class SaveDataTemp
        {
            public GameData.BaseInfo GDBIO;
            public GameData.PlayerInfo GDPI;
            public Dictionary<string, int> GDJL;
            public Dictionary<string, GameData.AchievementInfo> GDAV;
            public Dictionary<string, int> GDML;
            public GameData.EnvironmentInfo GDEI;
            public GameData.AdInfo GDAI;
            public Dictionary<string, GameData.MapInfo> GDMI;
            public Dictionary<string, GameData.BuildingInfo> GDBI;
            public Dictionary<string, GameData.CharacterInfo> GDCI;
            public Dictionary<string, GameData.ItemInfo> GDII;
            public Dictionary<string, int> GDMB;
            public GameData.DefenceInfo GDDI;
            public List<GameData.SupplyInfo> GDSI;
        }

        /// <summary>
        /// Key and IV both come from Rfc2898DeriveBytes over the ASCII key string, which also
        /// serves as the salt, with 1023 iterations. The first 32 bytes become the 256-bit key and
        /// the next 16 the IV, matching AES's 128-bit block. Because the derivation is
        /// deterministic, AESDecrypt256 rebuilds the same pair from the same string.
        /// </summary>
        public static byte[] AESEncrypt256(byte[] clearBytes, string save_key)
        {
            var pdb = new Rfc2898DeriveBytes(System.Text.Encoding.ASCII.GetBytes(save_key),System.Text.Encoding.ASCII.GetBytes(save_key), 1023);
            var aes = new AesManaged();
            aes.KeySize = 256;
            aes.Key = pdb.GetBytes(aes.KeySize / 8);
            aes.IV = pdb.GetBytes(aes.BlockSize / 8);

            var ms = new MemoryStream();
            var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearBytes, 0, clearBytes.Length);
            // Closing the CryptoStream flushes the final padded block into ms; reading ms before
            // this would miss it.
            cs.Close();

            return ms.ToArray();
        }

        /// <summary>
        /// Mirror of AESEncrypt256 that uses a decryptor. A wrong key or damaged data normally
        /// fails the padding check on Close with a CryptographicException. The load methods do not
        /// catch it, so it reaches their callers.
        /// </summary>
        public static byte[] AESDecrypt256(byte[] cryptBytes, string save_key)
        {
            var pdb = new Rfc2898DeriveBytes(System.Text.Encoding.ASCII.GetBytes(save_key),System.Text.Encoding.ASCII.GetBytes(save_key), 1023);
            var aes = new AesManaged();
            aes.KeySize = 256;
            aes.Key = pdb.GetBytes(aes.KeySize / 8);
            aes.IV = pdb.GetBytes(aes.BlockSize / 8);

            var ms = new MemoryStream();
            var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cryptBytes, 0, cryptBytes.Length);
            cs.Close();

            return ms.ToArray();
        }

        /// <summary>
        /// Deserializes with BinaryFormatter and casts to TType; a stream holding a different type
        /// throws InvalidCastException at the cast.
        /// </summary>
        public static TType FromString<TType>(byte[] input)
        {
            using (MemoryStream ms = new MemoryStream(input))
            {
                return (TType)new BinaryFormatter().Deserialize(ms); ;
            }
        }

        public static byte[] ToString(object data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, data);
                // GetBuffer returns the stream's whole internal array, which can be longer than
                // the serialized bytes. FromString still works because BinaryFormatter stops after
                // reading the object graph.
                return ms.GetBuffer();
            }
        }
    }
}
