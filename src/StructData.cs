/*
 * Copies a struct packet and gives this object its own item_info list, filled with fresh copies of
 * each info entry.
 */
using System;

using System.Collections.Generic;

// Stucture리스트를 가지는 최상위의 Class 
// 아이템, 보드판등을 구분하여 다룬다. 
[Serializable]
public class StructData : L_StructData
{
    public StructData()
    {
    }

    public void SetData( L_StructData packet)
    {
        this.struct_idx = packet.struct_idx;
        this.slot_number = packet.slot_number;
        this.need_slot = packet.need_slot;
        this.used_theme = packet.used_theme;
        this.base_name = packet.base_name;

        // An existing list is reused and emptied, so repeated SetData calls replace the entries
        // rather than append.
        if (this.item_info == null)
            this.item_info = new List<L_StructInfo>();
        else
            this.item_info.Clear();
        
        // packet.item_info must not be null.
        for (int i = 0; i < packet.item_info.Count; i++)
        {
            L_StructInfo data = new L_StructInfo();
            data = SetInfo(packet.item_info[i]);
                
            item_info.Add( data );
        }
    }

    /// <summary>
    /// Builds a new L_StructInfo from seven fields, so later edits to the copy do not change the
    /// packet's entry.
    /// </summary>
    public L_StructInfo SetInfo(L_StructInfo packet)
    {
        L_StructInfo data = new L_StructInfo();

        data.item_idx = packet.item_idx;
        data.grade = packet.grade;
        data.visitor_count = packet.visitor_count;
        data.animation_type = packet.animation_type;
        data.transform_type = packet.transform_type;
        data.name = packet.name;
        data.image_asset = packet.image_asset;
        
        return data;
    }
}
