/*
 * Groups StructData entries under one theme index; the constructor ensures the list is never null
 * at start.
 */
using System;
using System.Collections.Generic;

// 팩에 관한 모든 내용을 보관한다. 
[Serializable]
public class Struct_Datas
{
	public int themeIdx;
	public List<StructData> structDatas;

	public Struct_Datas()
	{
        structDatas = new List<StructData>();
	}

	public void addStructData(StructData data)
	{
		structDatas.Add(data);
	}
}
