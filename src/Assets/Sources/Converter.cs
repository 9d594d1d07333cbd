/*
 * Batch converter for chart and info files. It visits each subfolder of the Music folder under
 * Application.dataPath and loads every .txt as MusicSheet.SheetData and every .info as MusicInfo,
 * decrypting when needed. Each one is written encrypted, as indented JSON, into that subfolder's
 * output folder. One file is handled per frame. At the end the tool shows the file count and quits
 * the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.IO;

public class Converter : MonoBehaviour
{
    private const string folder = "Music";

    [SerializeField] private TMP_Text commantText;
    [SerializeField] private GameObject loading;


    private IEnumerator Start()
    {
        yield return StartCoroutine(ConvertSheet());
    }

    private IEnumerator ConvertSheet()
    {
        int totalCount = 0;
        // Only direct subfolders are scanned; files placed in Music itself, or deeper than one
        // level, are not read.
        string[] directories = Directory.GetDirectories(Application.dataPath + "/" + folder);
        for (int i = 0; i < directories.Length; i++)
        {
            var rootDirectory = directories[i];
            string[] filePaths = Directory.GetFiles(directories[i], "*.txt");
            // Files are counted when found, before conversion, and this total is the number shown
            // at the end.
            totalCount += filePaths.Length;
            for (int j = 0; j < filePaths.Length; j++)
            {
                MusicSheet.SheetData data = Load<MusicSheet.SheetData>(filePaths[j]);
                string fileName = Path.GetFileName(filePaths[j]);

                // Output goes to a subfolder named output beside the sources. A file of the same
                // name there is overwritten, because the writer does not append.
                var outputDirectory = rootDirectory + "/" + "output";
                if (!Directory.Exists(outputDirectory))
                    Directory.CreateDirectory(outputDirectory);

                var outputPath = outputDirectory + "/" + fileName;
                Save(outputPath, data);
                yield return null;
            }

            filePaths = Directory.GetFiles(directories[i], "*.info");
            totalCount += filePaths.Length;
            for (int j = 0; j < filePaths.Length; j++)
            {
                MusicInfo data = Load<MusicInfo>(filePaths[j]);
                string fileName = Path.GetFileName(filePaths[j]);

                var outputDirectory = rootDirectory + "/" + "output";
                if (!Directory.Exists(outputDirectory))
                    Directory.CreateDirectory(outputDirectory);

                var outputPath = outputDirectory + "/" + fileName;
                Save(outputPath, data);
                yield return null;
            }
        }

        // Both random 1.6–2.2 s waits only pace the status messages; every file is already written
        // by this point.
        yield return new WaitForSeconds(Random.Range(1.6f, 2.2f));
        commantText.text = "암호화 진행중...";
        yield return new WaitForSeconds(Random.Range(1.6f, 2.2f));
        loading.SetActive(false);
        commantText.text = string.Format("총 {0}의 파일을\n성공적으로 변환했습니다.", totalCount);

        yield return new WaitForSeconds(3f);
        Application.Quit();
    }

    private IEnumerator ConvertCategory()
    {
        yield return null;
    }


    public T Load<T>(string path)
    {
        using (StreamReader sr = new StreamReader(path))
        {
            string json = sr.ReadToEnd().Trim();
            // Text containing any of these four JSON keys is read as plain JSON. Anything else is
            // decrypted first, so plain and encrypted inputs both load.
            if (!json.Contains("title") && !json.Contains("beatMeter") && !json.Contains("fileName") && !json.Contains("mode"))
                json = CryptManager.Decrypt(json);

            return JsonUtility.FromJson<T>(json);
        }
    }

    public void Save<T>(string path, T data)
    {
        using (StreamWriter sw = new StreamWriter(path, false))
        {
            string json = JsonUtility.ToJson(data, true);
            // Output is encrypted even when the input was plain.
            json = CryptManager.Encrypt(json);

            sw.Write(json);
        }
    }
}
