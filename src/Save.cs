/*
 * Saves one object to a single file at persistentDataPath + dirPath. Write converts it to JSON
 * with JsonFx, encrypts it with Crypt and writes it as UTF-8; Read reverses these steps for the
 * requested type. Delete removes the file.
 */
using UnityEngine;
using System.IO;
using JsonFx.Json;

/// <summary>
/// セーブ一連
/// </summary>
public class Save
{

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Save()
    { }

    /// <summary>
    /// セーブデータ書き込み用ファイル・フォルダ名
    /// </summary>
    public static string dirPath = "/Save";

	/// <summary>
    /// セーブデータ
    /// </summary>
    /// <typeparam name="T">対象クラス</typeparam>
    /// <param name="data">書き込む対象</param>
    public static void Write<T>(T data) where T : class
    {
        string filePath = Application.persistentDataPath;

        if (Directory.Exists(filePath) == false)
        {
            // Makes sure the folder exists so WriteAllText below has somewhere to write.
            Directory.CreateDirectory(filePath);
        }

        // dirPath is used as the file's own name, so this is a file directly inside
        // persistentDataPath.
        string path = filePath + dirPath;

        // クラスインスタンスをjson文字列に変換
        string jsonString = JsonWriter.Serialize(data);

        // 暗号処理呼び出し
        Crypt crypt = new Crypt();
        // Write and Read each create their own Crypt, so whatever Decrypt expects must come from
        // the class itself.
        string crptStr = crypt.EnCrypt(jsonString);

        //変換したJson文字列を書き込み
        File.WriteAllText(path, crptStr, System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// データロード
    /// </summary>
    /// <typeparam name="T">対象クラス</typeparam>
    /// <returns>読んだデータ</returns>
    public static T Read<T>() where T : class
    {
        string filePath = Application.persistentDataPath;

        string path = filePath + dirPath;
        Debug.Log("read path = " + path);
        try
        {
            if (File.Exists(path) == true)
            {
                //JSON文字列をファイルから読み込み
                StreamReader streamReader = new StreamReader(path);

                string decString = streamReader.ReadToEnd();

                // Closed before decrypting, so the file is released even if parsing then fails.
                streamReader.Close();

                // 複号処理呼び出し
                Crypt crypt = new Crypt();
                string jsonStr = crypt.Decrypt(decString);

                //JsonからSaveDataクラスにデータを読み込む
                return JsonReader.Deserialize<T>(jsonStr);
            }
            else
            {
                // A missing file gives null, as does a failed parse below, so callers must handle
                // both.
                return null;
            }
        }
        catch (JsonDeserializationException ex)
        {
            // Only JSON deserialization failures are caught here; errors from reading the file or
            // from decryption propagate to the caller.
            Debug.LogWarning("Fail to Load Savedata : " + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// データ削除
    /// </summary>
    public static void Delete()
    {
        // 保存先のディレクトリ名・ファイル名作成
        string filePath = Application.persistentDataPath;

        string path = filePath + dirPath;

        try
        {
            if (File.Exists(path) == true)
            {
                File.Delete(path);
            }
            else
            {
                // A missing file is treated as already deleted.
                return;
            }
        }
        catch (JsonDeserializationException ex)
        {
            Debug.LogWarning("Fail to Delete Savedata : " + ex.Message);
        }
    }
}
