/*
 * Encrypts and decrypts a text code on key presses. Pressing P encrypts CodeData with AES in ECB
 * mode with PKCS7 padding under a fixed UTF-8 key, then stores the Base64 result in CodeAnswer.
 * Pressing O reverses this on CodeAnswer, splits the text on underscores and parses each part into
 * CodeResult. Encrypt and Decrypt share one key and one set of settings, and O expects CodeAnswer
 * to be filled by P or set by hand.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Security.Cryptography;

using System.Text;

public class CodeConfirm : MonoBehaviour
{
    //返回加密后的字符串
   private static string Encrypt(string toE)
    {
        //声明加密秘钥、要进行加密的数据，把最后加密结果显示出来的容器
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");
        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toE);

        //C#的加密类 RijndaelManged 实例化
        RijndaelManaged rDel = new RijndaelManaged();
        //秘钥赋给加密类的秘钥
        rDel.Key = keyArray;
        //设置加密模式
        rDel.Mode = CipherMode.ECB;
        //填充模式
        rDel.Padding = PaddingMode.PKCS7;
        //按照指定的加密类型将明文的加密算法转化为结果
        ICryptoTransform cTransform = rDel.CreateEncryptor();//创建对象
        //把加密后的数据转为字符串
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
    //返回解密后的字符串
    private static string  Decrypt(string toD)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("YOUR_32_BYTE_AES_KEY_PLACEHOLDER");
        // Throws FormatException if CodeAnswer is not valid Base64.
        byte[] toDecryptArray = Convert.FromBase64String(toD);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        // Text encrypted under another key, or corrupted, fails the PKCS7 padding check here and
        // throws.
        byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

        return System.Text.Encoding.UTF8.GetString(resultArray);
    }

    [TextArea]
    public string CodeData;

    public string CodeAnswer;

    /// <summary>
    /// Example: decrypted "3_15_42" gives [3, 15, 42].
    /// </summary>
    public List<int> CodeResult;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.P))
        {
            CodeAnswer = Encrypt(CodeData);
            Debug.Log("加密:" + CodeAnswer);
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            string pa = Decrypt(CodeAnswer);

            string[] SplitData = pa.Split("_");

            // The list is replaced before parsing, so a failure partway leaves only the parts read
            // so far.
            CodeResult = new List<int>();
            for (int i=0;i<SplitData.Length;i++)
            {
                // An empty part, such as from "1__2" or a trailing underscore, or any non-numeric
                // part makes int.Parse throw, and the log below is skipped.
                int pb = int.Parse(SplitData[i]);
                CodeResult.Add(pb);
            }

            Debug.Log("解密:" + pa);
        }
    }
}
