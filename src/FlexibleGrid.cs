/*
 * Resizes a GridLayoutGroup's cells every frame, in edit mode as well, so the children fill the
 * rect in Columns columns and as many rows as they need.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


 [ExecuteInEditMode]
public class FlexibleGrid: MonoBehaviour {

    public int Columns = 2;
    private int Rows = 2;


    void Start()
    {

    }

    int GetChildrenCount()
    {
        int len = 0;
        foreach (Transform child in this.transform)
        {
            len++;
        }   

        return len; 
    }

    private void Update()
    {
        var len = GetChildrenCount();
 
        // Ceiling rounds a partial row up; for example, 5 children in 2 columns give 3 rows.
        Rows = (int)Math.Ceiling((len * 1f) / Columns);
        print($"ROWS {len} / {Columns} :: {Rows}");
        
        var width = GetComponent<RectTransform>().rect.width - GetComponent<GridLayoutGroup>().spacing.x;
        var height = GetComponent<RectTransform>().rect.height - GetComponent<GridLayoutGroup>().spacing.y;

        GetComponent<GridLayoutGroup>().cellSize = new Vector2(width / Columns, height / Rows);
    }


}
