/*
 * Copies the file name and version from a language packet into this object.
 */
using System;
using UnityEngine;

[Serializable]
public class LangData : L_langData
{
    public LangData()
    {
    }

    public void SetData(L_langData packet)
    {
        filename = packet.filename;
        version = packet.version;
    }
}
