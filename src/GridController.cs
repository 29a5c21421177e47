/*
 * A data grid built on Bitverse GUI controls. BindTable destroys the existing rows, then AddNewRow
 * clones the hidden row template once per table row and fills the child controls whose names match
 * the row's dictionary keys. Rows are stacked vertically by rowIndex, and ResizeControls sizes the
 * rows group to fit them, leaving room for a scrollbar when they overflow. Sort uses RowCompare to
 * rank rows and repositions them without reordering the rows list, so id keeps insertion order
 * while rowIndex gives the display slot. Entry animations are chosen per row from anim and
 * animSpeed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bitverse.Unity.Gui;

public delegate void RowIndexChangedEventHandler(GridController sender, GridRow row);
public delegate void DataBindingEventHandler(GridController sender);
public delegate void NewRowAddedEventHandler(GridController sender, GridRow row);
public delegate void SelectionChangedEventHandler(GridController sender, GridRow row);
/// <summary>
/// Sort counts a row as ranking ahead only when this returns exactly -1 (asc) or 1 (desc), so other
/// negative or positive values are not counted.
/// </summary>
public delegate int RowCompareEvent(string key, GridRow rowA, GridRow rowB);

public enum SortType
{
	asc,
	desc
}

public enum GridAnim
{
	none,
	fade,
	randomFade,
	startCenter,
	startBottom,
	startRandomTop,
	startRandom,
	startTopRight,
	startRight
}

public enum GridAnimSpeed
{
	slow,
	normal,
	fast,
	fastest
}

public class GridController : MonoBehaviour
{
	public Color rowColor;
	public Color rowEnterColor;
	/// <summary>
	/// Pixel gap after each row; a row's y is (rowHeight + rowMargin) * rowIndex.
	/// </summary>
	public int rowMargin;
	/// <summary>
	/// When set, ResizeControls uses the exact content height and full width, with no scrollbar
	/// allowance and no minimum height.
	/// </summary>
	public bool disableAutoResize;
	
	/// <summary>
	/// Cloned for every row; found by name in Awake if not assigned, then hidden so only the clones
	/// show.
	/// </summary>
	public BitGroup rowTemplate;
	public GridAnim anim;
	public GridAnimSpeed animSpeed;
	
	public DataBindingEventHandler DataBinding;
	public NewRowAddedEventHandler NewRowAdded;
	public MouseClickEventHandler RowMouseClick;
	public RowIndexChangedEventHandler RowIndexChanged;
	public RowCompareEvent RowCompare;
	
	private DataTable _table;
	private List<GridRow> _rows;
	
	public object data;
	
	private BitGroup _control;
	
	private BitGroup _headerControl;
	private BitLabel _columnText;
	
	private BitScrollView _scrollControl;
	private BitGroup _rowsGroup;
	
	private BitSprite _loadingAnim;
	
	//----PROPERTIES------------
	public BitControl control
	{
		get { return _control; }
	}

	public DataTable table
	{
		get { return _table; }
	}
	
	public List<GridRow> rows
	{
		get { return _rows; }
	}
	
	public BitGroup container
	{
		get { return _rowsGroup; }
	}
	
	public float rowWidth
	{
		get { return rowTemplate.Size.Width; }
	}
	
	public float rowHeight
	{
		get { return rowTemplate.Size.Height; }
	}
	
	public string columnText
	{
		get { return _columnText.Text; }
		set { _columnText.Text = value; }
	}
	
	public bool loadingAnim
	{
		get { return _loadingAnim.Visible; }
		set { _loadingAnim.Visible = value; }
	}
	
	//--------------------------
	void Awake()
	{
		_rows = new List<GridRow>();
		_control = GetComponent<BitGroup>();
		
		_headerControl = _control.GetControlInChildren<BitGroup>("_headerControl");
		_loadingAnim = _control.GetControlInChildren<BitSprite>("_loadingAnim");
		
		_scrollControl = _control.GetControlInChildren<BitScrollView>("_scrollControl");
		_rowsGroup = _control.GetControlInChildren<BitGroup>("_rowsGroup");
		
		if (rowTemplate == null) 
			rowTemplate = _control.GetControlInChildren<BitGroup>("_rowTemplate");
		
		try
		{
			// The header label is optional; a failed lookup is swallowed and leaves _columnText
			// null, which columnText and SetTitleColor then read.
			_columnText = _control.GetControlInChildren<BitLabel>("_columnText");
		}
		catch {}
		
		if (rowTemplate != null) rowTemplate.Visible = false;
		loadingAnim = false;
	}
	
	void Start()
	{
		
	}
	
	//--MANIPULATIONS--
	public void SetTitleColor(Color c)
	{
		_columnText.SetColor(c);
	}
	
	public void BindTable(DataTable Table)
	{
		_table = Table;
		
		foreach (GridRow row in _rows)
		{
			// Each old row's GameObject is destroyed before the list is cleared, so a rebind
			// leaves no stale clones in the container.
			Destroy(row.control.gameObject);
		}
		
		_rows.Clear();
		// Clones copy the template's location and UpdateRowBounds keeps their X, so this reset
		// gives every new row X 0.
		rowTemplate.Location = new Point(0, 0);
		
		// A null table only clears the grid, resizes it and fires DataBinding.
		if (_table != null)
		{
			foreach (Dictionary<string, object> data in _table.rows)
			{
				AddNewRow(data);
			}
		}
		
		ResizeControls();
		loadingAnim = false;
		
		// Fires after all rows exist and sizes are set.
		if (DataBinding != null) DataBinding(this);
	}
	
	public void AddNewRow(Dictionary<string, object> data)
	{
		GridRow row = new GridRow();
		GameObject o = GameObject.Instantiate(rowTemplate.gameObject);
		
		row.grid = this;
		row.items = new Dictionary<string, object>();
		row.control = o.GetComponent<BitGroup>();
		// Clones carry the template's IDs, so the row and every child get fresh GUIDs to keep them
		// distinct.
		row.control.ID = System.Guid.NewGuid();
		row.control.Visible = true;
		// Links the control back to its GridRow; OnRowMouseClick passes this to RowMouseClick.
		row.control.Data = row;
		row.control.Parent = _rowsGroup;
		row.control.MouseClick += OnRowMouseClick;
		
		// A color with alpha 0 counts as unset, which keeps the template's own colors.
		if (rowColor.a > 0) row.control.SetColor(rowColor);
		if (rowEnterColor.a > 0) row.control.enterColor = rowEnterColor;
		
		// id and the first rowIndex equal the list position before the add, so the first row gets
		// 0.
		row.id = _rows.Count;
		row.rowIndex = row.id;
		
		row.control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
		
		List<BitControl> controls = new List<BitControl>();
		row.control.FindAllControls<BitControl>(controls);
		foreach(BitControl c in controls) c.ID = System.Guid.NewGuid();

		foreach (KeyValuePair<string, object> pair in data)
		{
			try
			{
				// The value under key "object" is also stored as row.data, and the key still goes
				// through control matching.
				if (pair.Key == "object") row.data = pair.Value;
				
				BitControl control = row[pair.Key];
				// Keys with no matching child control are kept in row.items.
				if (control == null) 
				{
					row.items[pair.Key] = pair.Value;
					continue;
				}
				
				// A bool sets visibility, a Color tints, a Texture sets the image and anything
				// else becomes text. A null value reaches ToString, throws, and the catch skips
				// that pair.
				if (pair.Value is bool) control.Visible = (bool)pair.Value;
				else if (pair.Value is Color) control.SetColor((Color)pair.Value);
				else if (pair.Value is Texture) control.Image = pair.Value as Texture;
				else control.Text = pair.Value.ToString();
			}
			catch {}
		}
		
		_rows.Add(row);
		
		// Sets the row's slot and caches row.position, which the animations below use as the
		// target.
		UpdateRowBounds(row);
		if (NewRowAdded != null) NewRowAdded(this, row);
		
		if (anim == GridAnim.none) return;
		
		//--ANIMÇÇÕES--
	
		float velFade = 0.25f;
		// These defaults apply to slow; faster speeds raise both velFade and vel.
		float vel = 100;
		
		if (animSpeed == GridAnimSpeed.normal) { velFade = 0.3f; vel = 150; }
		else if (animSpeed == GridAnimSpeed.fast) { velFade = 0.35f; vel = 225; }
		else if (animSpeed == GridAnimSpeed.fastest) { velFade = 0.4f; vel = 275; }
		
		Vector2 pos = Vector2.zero;
		int h = (int)_rowsGroup.Size.Height;
		
		// pos starts at (0,0), so startCenter begins at x 0 and half the container height (a
		// 200-high group gives y 100), and startTopRight keeps y 0.
		if (anim == GridAnim.startCenter) pos.y = h / 2;
		else if (anim == GridAnim.startBottom) pos.y = h;
		else if (anim == GridAnim.startRandomTop) pos.y = row.position.y + Geom.Randomize(-(int)rowHeight * 4, (int)rowHeight * 4);
		else if (anim == GridAnim.startRandom) 
		{
			pos.x = row.position.x + Geom.Randomize((int)rowWidth / 3, (int)rowWidth);
			pos.y = row.position.y + Geom.Randomize(-(int)rowHeight * 4, (int)rowHeight * 4);
		}
		else if (anim == GridAnim.startTopRight) pos.x = row.position.x + Geom.Randomize((int)rowWidth / 3, (int)rowWidth);
		else if (anim == GridAnim.startRight) 
		{
			pos.x = row.position.x + Geom.Randomize((int)rowWidth / 3, (int)rowWidth);
			pos.y = row.position.y;
		}
		else if (anim == GridAnim.fade) 
		{
			JQ.Hide(row.control);
			
			// The delay grows with id by (0.5 - velFade): at normal speed each row waits 0.2 s
			// more, so row 3 starts at 0.6 s; slow gives 0.25 s per row and fastest 0.1 s.
			JQ.Trigger(row.id * (0.5f - velFade), delegate(BitControl ctl) { 
				
				// Any failure inside the delayed call is swallowed.
				try { JQ.Fade(row.control, 0, 1, velFade); } catch {} 
				
				});
			
			return;
		}
		else if (anim == GridAnim.randomFade) 
		{
			JQ.Hide(row.control);
			
			// Uses the same step as fade, multiplied by a random factor from Geom.Randomize(1, 10)
			// instead of the row id.
			JQ.Trigger(Geom.Randomize(1, 10) * (0.5f - velFade), delegate(BitControl ctl) { 
				
				try { JQ.Fade(row.control, 0, 1, velFade); } catch {} 
				
				});
			
			return;
		}
	
		JQ.Fade(row.control, 0, 1, velFade);
		// The remaining animation types pass the start pos and the row's slot position to JQ.Move.
		JQ.Move(row.control, pos, row.position, vel, null, true);
	}
	
	void UpdateRowBounds(GridRow row)
	{
		row.control.Size = new Size(rowWidth, rowHeight);
		// With height 40 and margin 5, rowIndex 2 sits at y 90; X keeps whatever value the control
		// already had.
		row.control.Location = new Point(row.control.Location.X, (rowHeight + rowMargin) * row.rowIndex);
		
		row.position = row.control.Location.Position;
	}
		
	void OnRowMouseClick(System.Object sender, MouseEventArgs e)
	{
		// The sender's Data is the GridRow, so handlers receive the row rather than the control.
		if (RowMouseClick != null) RowMouseClick((sender as BitControl).Data, e);
	}
	
	void ResizeControls()
	{
		float w = _scrollControl.Size.Width;
		float h = _rows.Count * (rowHeight + rowMargin);
		
		if (disableAutoResize)
		{
			_rowsGroup.Size = new Size(w, h);
			return;
		}
		
		// When content overflows, 16 pixels are taken off the width for the vertical scrollbar.
		// Shorter content is stretched to one pixel less than the view height, so a 300-high view
		// with 200 of rows gives 299.
		if (h > _scrollControl.Size.Height) w -= 16;
		else if (h < _scrollControl.Size.Height) h = _scrollControl.Size.Height - 1;
		
		_rowsGroup.Size = new Size(w, h);
	}
	
	public void Refresh()
	{
		// Use after changing sizes or the margin: resizes the group and restacks every row by its
		// current rowIndex.
		ResizeControls();
		foreach (GridRow row in _rows) UpdateRowBounds(row);
	}
	
	public void Sort(string key, SortType sort)
	{
		// Without a comparer, Sort does nothing.
		if (RowCompare == null) return;
		
		for (int i = 0; i < rows.Count; i++)
		{
			// idx counts the rows that rank before row i, and ties count only rows earlier in the
			// list, so equal rows keep their order. In asc order the values 5, 3, 5 give indices
			// 1, 0, 2.
			int idx = 0;

			for (int j = 0; j < rows.Count; j++)
			{
		    	if (j != i)
		    	{
					int cmp = RowCompare(key, rows[j], rows[i]);
					
					if (cmp == 0 && i > j) idx++;
					else if (sort == SortType.asc && cmp == -1) idx++;
					else if (sort == SortType.desc && cmp == 1) idx++;
		    	}
			}

			// Only rowIndex and the position change; the list order and id stay as inserted.
			rows[i].rowIndex = idx;
			UpdateRowBounds(rows[i]);
		
			if (RowIndexChanged != null) RowIndexChanged(this, rows[i]);
		}
	}
}

/// <summary>
/// One displayed row: id is its insertion order, rowIndex its current display slot, and control the
/// cloned template group.
/// </summary>
public class GridRow
{
	public int id;
	public int rowIndex;
	public Vector2 position;
	
	public object data;
	public BitGroup control;
	public GridController grid;
	public Dictionary<string, object> items;
	
	//--PRPPERTIES---------
	public BitControl this[string key] 
	{ 
		get {
			
			// Finds a child control by name under this row's group.
			return control.GetControlInChildren<BitControl>(key);
				
		}  
	}
	
	//--GETTERS------
	public string value(string key)
	{
		// Reads the named child's text; the typed getters below convert that text with Convert
		// under the current culture, so it must parse, e.g. "12" for intValue.
		return control.GetControlInChildren<BitControl>(key).Text;
	}
	
	public bool boolValue(string key)
	{
		return Convert.ToBoolean(control.GetControlInChildren<BitControl>(key).Text);
	}
	
	public byte byteValue(string key)
	{
		return Convert.ToByte(control.GetControlInChildren<BitControl>(key).Text);
	}
	
	public int intValue(string key)
	{
		return Convert.ToInt32(control.GetControlInChildren<BitControl>(key).Text);
	}
	
	public float floatValue(string key)
	{
		return Convert.ToSingle(control.GetControlInChildren<BitControl>(key).Text);
	}
	
	public BitControl[] GetControls()
	{
		// Includes the row's own group, since Unity's GetComponentsInChildren also checks the
		// object itself.
		return control.GetComponentsInChildren<BitControl>();
	}	
}
