/*
 * Static helpers shared across the game: the device id, key/value hashtables, plain and encrypted
 * UTF-8 file reads and writes, prefab loading from Resources folders by DataType, parsing of time,
 * vector and colour text, and recolouring of car body materials. The car colour path runs
 * ParseStringToCarColors, then ParseStringToColorRGB for each entry, then sets _Color and
 * _ReflectColor on the materials of the child named "cheshen"; the high-model variant also saves
 * the chosen index through LocalDataService. The encrypted read and write pair both go through
 * EncryptTool, so a file written by one is read back by the other.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public static class Tools
{
    /***************************************************
     * 以下是静态成员
    ***************************************************/
    public static string dbFolder = "dbFolder";//文件夹名称
    /// <summary>
    /// Returns Unity's per-device identifier; WebService.GetDeviceMacAddress reads the same value.
    /// </summary>
    public static string GetDeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }    

    /// <summary>
    /// 利用HashTable充当数据传输时的一个对象容器（实体一对象）
    /// </summary>
    public static Hashtable CreateHash(params object[] parmList)
    {
        // Arguments are read as alternating key, value pairs: CreateHash("id", 3, "name", "a")
        // gives {"id":3, "name":"a"}. A null key throws on ToString, an odd count throws
        // IndexOutOfRangeException for the missing value, and a repeated key throws
        // ArgumentException from Hashtable.Add.
        Hashtable hash = new Hashtable();

        for (int i = 0; i < parmList.Length; i += 2)
        {
            hash.Add(parmList[i].ToString(), parmList[i + 1]);
        }
        return hash;
    }
    /// <summary>
    /// 从文件中读取字符文本
    /// </summary>
    public static string ReadStringFromFile(string path)
    {
        // A missing file is reported as an IOException before any stream opens; the catch rethrows
        // IOExceptions, so callers still receive them.
        try
        {
            //如果该文件不存在，抛出异常
            if (!File.Exists(path))
            {
                throw (new IOException("File not exists!"));
            }

            //读取文件数据
            using (FileStream fileinfo = new FileStream(path, FileMode.Open))
            {
                StreamReader file = new StreamReader(fileinfo, Encoding.UTF8);
                string text = file.ReadToEnd();
                file.Close();
                file.Dispose();
                fileinfo.Close();
                fileinfo.Dispose();

                //返回文件数据
                return text;
            }
        }
        catch (IOException e)
        {
            throw (e);
        }
    }

    /// <summary>
    /// 从文件中读取字符文本
    /// </summary>
    public static string ReadDecryptStringFromFile(string path)
    {
        try
        {
            //如果该文件不存在，抛出异常
            if (!File.Exists(path))
            {
                throw (new IOException("File not exists!"));
            }

            //读取文件数据
            using (FileStream fileinfo = new FileStream(path, FileMode.Open))
            {
                StreamReader file = new StreamReader(fileinfo, Encoding.UTF8);
                // The whole file is read as one string and decrypted in one call, so the file must
                // hold a single piece written by WriteEncryptStringToFile.
                string text = EncryptTool.Decrypt(file.ReadToEnd());
                file.Close();
                file.Dispose();
                fileinfo.Close();
                fileinfo.Dispose();

                //返回文件数据
                return text;
            }
        }
        catch (IOException e)
        {
            throw (e);
        }
    }

    /// <summary>
    /// 保存字符文本到文件
    /// </summary>
    public static void WriteStringToFile(string path, string text)
    {
        try
        {
            // FileMode.Create makes a new file or truncates an existing one, so the text replaces
            // any earlier content.
            using (FileStream fileinfo = new FileStream(path, FileMode.Create))
            {
                StreamWriter file = new StreamWriter(fileinfo, Encoding.UTF8);
                file.Write(text);
                file.Flush();
                file.Close();
                file.Dispose();
                fileinfo.Close();
                fileinfo.Dispose();
            }
        }
        catch (IOException e)
        {
            throw (e);
        }
    }

    /// <summary>
    /// 保存加密后的字符文本到文件
    /// </summary>
    public static void WriteEncryptStringToFile(string path, string text)
    {
        try
        {
            // As in WriteStringToFile, an existing file is truncated before the encrypted text is
            // written.
            using (FileStream fileinfo = new FileStream(path, FileMode.Create))
            {
                StreamWriter file = new StreamWriter(fileinfo, Encoding.UTF8);
                // ReadDecryptStringFromFile decrypts it again.
                file.Write(EncryptTool.Encrypt(text));
                file.Flush();
                file.Close();
                file.Dispose();
                fileinfo.Close();
                fileinfo.Dispose();
            }
        }
        catch (IOException e)
        {
            throw (e);
        }
    }

    /// <summary>
    /// （根据类型和预设名称加载数据对象）
    /// </summary>
    public static GameObject LoadDataObject(GameObject parent, DataType type, string prefabName)
    {
        // Each DataType maps to one folder under Resources: Audio to Audios, Car to Car, Scene to
        // Scene, Effect to Effects, CarLight to Light, and the three UI types to folders of the
        // same name. The loaded prefab is instantiated as a child of parent through
        // NGUITools.AddChild; a type outside the switch returns null.
        GameObject go = null;
        switch (type)
        {
            case DataType.Audio:
                go = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Audios/{0}", prefabName)));
                return go;
            case DataType.Car:
                go = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Car/{0}", prefabName)));
                return go;
            case DataType.Scene:
                go =NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Scene/{0}", prefabName)));
                return go;
            case DataType.Effect:
                go = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Effects/{0}", prefabName)));
                return go;
            case DataType.CarLight:
                go = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("Light/{0}", prefabName)));
                return go;
            case DataType.MainGameUI:
                go = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("MainGameUI/{0}", prefabName)));
                return go;
            case DataType.MainMenuUI:
                go = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("MainMenuUI/{0}", prefabName)));
                return go;
            case DataType.MainMapUI:
                go = NGUITools.AddChild(parent, Resources.Load<GameObject>(string.Format("MainMapUI/{0}", prefabName)));
                return go;
        }
        return null;
    }
    /// <summary>
    /// 字符串转换为毫秒
    /// </summary>
    public static int ParseStringToTime(string time)  
    {
        // Expects "mm:ss" with two-digit fields at positions 0 and 3. For example, "02:35" gives
        // 2*60000 + 35*1000 = 155000 ms, and anything after the seconds is ignored.
        int minutes = int.Parse(time.Substring(0, 2));
        int seconds = int.Parse(time.Substring(3, 2));
        int mil = minutes * 60 * 1000 + seconds * 1000;
        return mil;
    }
    /// <summary>
    /// 毫秒转换为时间
    /// </summary>
    public static string ParseTimeToString(int time)
    {
        // Minutes, seconds and milliseconds come from integer division and remainder and are
        // zero-padded to 2, 2 and 3 digits. For example, 61005 gives 1 minute, 1005/1000 = 1
        // second and 5 ms, so "01:01.005". Minutes are not folded into hours, so 600000 gives
        // "10:00.000".
        string minute = time / 60000 >= 10 ? (time / 60000 ).ToString() : string.Format("0{0}", (time / 60000).ToString());
        string second = time % 60000 / 1000 >= 10 ? (time % 60000 / 1000).ToString() : string.Format("0{0}", (time % 60000 / 1000).ToString());
        string millisecond = time % 60000 % 1000 >= 100 ? (time % 60000 % 1000).ToString() : (time % 60000 % 1000 >= 10 ? string.Format("0{0}", (time % 60000 % 1000).ToString()) : string.Format("00{0}", (time % 60000 % 1000).ToString()));
        return string.Format("{0}:{1}.{2}", minute, second, millisecond);
    }
    /// <summary>
    /// 字符串转化为Vector3
    /// </summary>
    public static float[] ParseStringToVector3(string vector)
    {
        // Takes up to three comma-separated numbers, and missing components stay 0: "1.5,2" gives
        // {1.5, 2, 0}. float.Parse follows the current culture.
        string[] vectorArray = vector.Split(new char[] { ',' });
        float[] array = new float[3];
        for (int i = 0; i < vectorArray.Length; i++)
        {
            array[i] = float.Parse(vectorArray[i]);
        }
        return array;
    }

    /// <summary>
    /// 字符串转换为颜色（R、G、B、A）
    /// </summary>
    public static float[] ParseStringToColorRGBA(string rgba)
    {
        // Each component is divided by 255 to map 0-255 values into Unity's 0-1 colour range:
        // "255,128,0,255" gives {1, 0.502, 0, 1}.
        string[] colorArray = rgba.Split(new char[] { ',' });
        float[] array = new float[4];
        for (int i = 0; i < colorArray.Length; i++)
        {
            array[i] = float.Parse(colorArray[i]) / 255;
        }
        return array;
    }
    /// <summary>
    /// 字符串转换为颜色（R、G、B）
    /// </summary>
    public static float[] ParseStringToColorRGB(string rgba)
    {
        // The literal text "null" means no colour: the callers then leave that colour as it is.
        if (rgba.Equals("null"))
        {
            return null;
        }
        // As in the RGBA parser, up to three components are read and each is divided by 255; fewer
        // components leave the rest at 0.
        string[] colorArray = rgba.Split(new char[] { ',' });
        float[] array = new float[3];
        for (int i = 0; i < colorArray.Length; i++)
        {
            array[i] = float.Parse(colorArray[i]) / 255;
        }
        return array;
    }
    /// <summary>
    /// 字符串转换为车身颜色
    /// </summary>
    public static List<string[]> ParseStringToCarColors(string rgba)
    {
        // Each line of the text becomes one entry, split on '-': "cheshen-255,0,0-null" gives
        // {"cheshen", "255,0,0", "null"}. The recolour methods read index 0 as a material-name
        // fragment, 1 as the main colour and 2 as the reflect colour.
        string[] carArray = rgba.Split(new char[] {'\n'});
        List<string[]> carList = new List<string[]>();
        for (int i = 0; i < carArray.Length; i++)
        {
            carList.Add(carArray[i].Split(new char[] { '-' }));
        }
        return carList;
    }
    /// <summary>
    /// 改变车的高模颜色
    /// </summary>
    public static void ChangeCarHighModelColor(GameObject car, DyCarInfo dyCarInfo, string[] colors, int index)
    {
        // colors holds one multi-line colour scheme per slot, and index picks the scheme to apply;
        // for example, index 2 applies colors[2].
        List<string[]> carColors = ParseStringToCarColors(colors[index]);
        Transform[] allChildren = car.GetComponentsInChildren<Transform>();
        Transform cheshenParent = null;
        // The loop keeps the last transform named "cheshen", and that renderer's materials are the
        // ones recoloured.
        foreach (Transform child in allChildren)
        {
            if (child.name.Equals("cheshen"))
            {
                cheshenParent = child;
            }
        }
        Material[] cheshen = cheshenParent.renderer.materials;
        for (int i = 0; i < carColors.Count; i++)
        {
            foreach (Material material in cheshen)
            {
                // Names match by substring, so one entry can recolour several materials; a "null"
                // colour leaves that shader property untouched.
                if (material.name.Contains(carColors[i][0]))
                {
                    float[] color = ParseStringToColorRGB(carColors[i][1]);
                    float[] reflectColor = ParseStringToColorRGB(carColors[i][2]);
                    if (color != null)
                    {
                        material.SetColor("_Color", new Color(color[0], color[1], color[2]));
                    }
                    if (reflectColor != null)
                    {
                        material.SetColor("_ReflectColor", new Color(reflectColor[0], reflectColor[1], reflectColor[2]));
                    }
                }
            }
        }
        // Only the high-model variant records the choice. The index is written to dyCarInfo and
        // saved through LocalDataService.UpdateDyCar when it differs from the stored value, so
        // reapplying the same index writes nothing.
        if (dyCarInfo != null && dyCarInfo.color != index)
        {
            dyCarInfo.color = index;
            LocalDataService.UpdateDyCar(dyCarInfo);
        }
    }
    /// <summary>
    /// 改变车的低模颜色
    /// </summary>
    public static void ChangeCarLowModelColor(GameObject car, DyCarInfo dyCarInfo, string[] colors, int index)
    {
        // Performs the same recolouring as ChangeCarHighModelColor but does not save the chosen
        // index.
        List<string[]> carColors = ParseStringToCarColors(colors[index]);
        Transform[] allChildren = car.GetComponentsInChildren<Transform>();
        Transform cheshenParent = null;
        foreach (Transform child in allChildren)
        {
            if (child.name.Equals("cheshen"))
            {
                cheshenParent = child;
            }
        }
        Material[] cheshen = cheshenParent.renderer.materials;
        for (int i = 0; i < carColors.Count; i++)
        {
            foreach (Material material in cheshen)
            {
                if (material.name.Contains(carColors[i][0]))
                {
                    float[] color = ParseStringToColorRGB(carColors[i][1]);
                    float[] reflectColor = ParseStringToColorRGB(carColors[i][2]);
                    if (color != null)
                    {
                        material.SetColor("_Color", new Color(color[0], color[1], color[2]));
                    }
                    if (reflectColor != null)
                    {
                        material.SetColor("_ReflectColor", new Color(reflectColor[0], reflectColor[1], reflectColor[2]));
                    }
                }
            }
        }
    }
    /// <summary>
    /// 保存车身的颜色和灯光状态
    /// </summary>
    public static void SaveCarColorAndLight(CarBase car)
    {
        // Appends to car.carColors without clearing it first, so each call adds another full set.
        Transform[] allChildren = car.GetComponentsInChildren<Transform>();
        Transform cheshenParent = null;
        foreach (Transform child in allChildren)
        {
            if (child.name.Equals("cheshen"))
            {
                cheshenParent = child;
            }
        }
        Material[] cheshen = cheshenParent.renderer.materials;
        for (int i = 0; i < cheshen.Length; i++)
        {
            // Colours are appended in the renderer's material order, and body, glass and light
            // materials share one list, so the position of each entry follows that order.
            if (cheshen[i].name.Contains("cheshen") || cheshen[i].name.Contains("boli"))//车身颜色
            {
                car.carColors.Add(cheshen[i].GetColor("_Color"));
            }
            else if (cheshen[i].name.Contains("chedeng"))//车身灯光
            {
                car.carColors.Add(cheshen[i].GetColor("_Color"));//暂时把车灯颜色存放在车身颜色列表的末尾
                // If several light materials match, carLight ends up holding the texture of the
                // last one.
                car.carLight = cheshen[i].mainTexture;//暂时把车灯贴图存放在车灯属性里
            }
        }
    }
    /// <summary>
    /// 改变高模车灯自发光Shader
    /// </summary>
    public static void ChangeCarShader(CarBase car)
    {
        Transform[] allChildren = car.GetComponentsInChildren<Transform>();
        Transform cheshenParent = null;
        foreach (Transform child in allChildren)
        {
            if (child.name.Equals("cheshen"))
            {
                cheshenParent = child;
            }
        }
        Material[] cheshen = cheshenParent.renderer.materials;
        // Only materials whose shader is Reflective/Specular switch to Reflective/Diffuse, which
        // Shader.Find looks up by name; other materials keep their shader.
        Shader reflective = Shader.Find("Reflective/Diffuse");
        for (int i = 0; i < cheshen.Length; i++)
        {
            if (cheshen[i].shader.name.Equals("Reflective/Specular"))
            {
                cheshen[i].shader = reflective;
            }
        }
    }
    public static string[] ParseEnemyInfo(string info)
    {
        // Splits on '-' into a fixed array of three, and fewer parts leave the rest null: "a-b"
        // gives {"a", "b", null}.
        string[] infoArray = info.Split(new char[] { '-' });
        string[] array = new string[3];
        for (int i = 0; i < infoArray.Length; i++)
        {
            array[i] = infoArray[i];
        }
        return array;
    }
    /// <summary>
    /// 去掉重复的元素
    /// </summary>
    public static List<int> RemoveRepeatReward(int[] rewards)
    {
        // Only the first five entries are examined, so rewards needs at least five elements.
        // Values keep their order of first appearance: {3,1,3,2,1} gives [3,1,2].
        List<int> list = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            if (!list.Contains(rewards[i]))
            {
                list.Add(rewards[i]);
            }
        }
        return list;
    }
    /// <summary>
    /// 计算战斗力公式
    /// </summary>
    public static int CalcFightPoint(float speed, int hp, int mana)
    {
        // Weights speed by 6 and hp and mana by 4, doubles the sum, then rounds up. For example,
        // speed 10.1, hp 5 and mana 5 give (60.6 + 20 + 20) * 2 = 201.2, which becomes 202.
        return Mathf.CeilToInt((speed * 6 + hp * 4 + mana * 4) * 2);
    }
}
public delegate void OnEndCallback();
