/*
 * Builds the tab buttons for the menu it sits beside by cloning the shell's hidden _btn template
 * once per entry in buttons. Their clicks go to that menu's OnMenuClick, and the shared underline
 * moves to the chosen tab.
 */
using UnityEngine;
using Bitverse.Unity.Gui;

public class MenuItem : MonoBehaviour
{
	public Texture[] icons;
	public string[] buttons;
	private BitControl _lastBtn;
	
	public void LoadButtons()
	{
		if(buttons == null || buttons.Length < 1)
			return;
		
		BitControl template = Menu.current.GetControl("_btn");
		
		// Half the slot width: a parent 800 wide with 4 buttons gives div 100, so the centres fall
		// at 100, 300, 500 and 700. With 3 or fewer buttons, the step shrinks to 1.75*div.
		float div = template.Parent.Size.Width / buttons.Length / 2;
		float x = div;

		for(int i=0;i<buttons.Length;i++)
		{
			GameObject go = GameObject.Instantiate(template.gameObject);
			BitControl btn = go.GetComponent<BitControl>();
			btn.ID = System.Guid.NewGuid();
			btn.Data = i;
			btn.name = "btn" + i;
			btn.Visible = true;
			btn.Parent = template.Parent;
			btn.FindControl("text").Text = buttons[i].ToUpper();

			// About 13 units per character, plus one extra character: HOME gives 65, or 100 with
			// an icon.
			int width = (buttons[i].Length+1) * 13;
			if(icons != null && icons.Length > i && icons[i] != null)
			{
				width += 35;
				btn.FindControl("icon").Image = icons[i];
				btn.FindControl("text").textAnchor = TextAnchor.MiddleLeft;
				btn.FindControl("text").Location = new Point(35f, btn.FindControl("text").Location.Y);
			}
			
			btn.Size = new Size(width, btn.Size.Height);
			btn.FindControl("text").Size = new Size(width, btn.Size.Height);
			
			if(buttons[i].Length > 9)
				btn.FindControl("text").fontSize = 16;
			
			btn.Location = new Point(x-btn.Size.Width/2, 0);
			x += div * (buttons.Length > 3 ? 2f : 1.75f);
			
			btn.MouseClick += Btn_Click;
		}		
	}
	
	private void Btn_Click(object sender, MouseEventArgs e)
	{
		BitControl btn = sender as BitControl;
		// Clicking the current tab does nothing, and the menu can refuse a change by returning
		// false.
		if(btn == _lastBtn) return;
		
		bool change = this.GetComponent<BaseGUIMenu>().OnMenuClick((int)btn.Data);
		if(!change)	return;
        
		if(_lastBtn != null)
			_lastBtn.Color = Trans.MakeColor(225, 225, 225, 255);
   
        BitControl line = Menu.current.GetControl("_line");
        line.Size = new Size(btn.Size.Width, line.Size.Height);
        JQ.Move(line, new Vector2(btn.Location.Position.x, line.Location.Position.y), 500);
		
		_lastBtn = btn;
		// The selected tab takes the underline's colour; the previous one goes back to light grey.
		_lastBtn.Color = line.Color;
	}
	
	public void OpenMenu(int id)
	{
		// Selects a tab from code by passing its button to the click handler with empty event
		// args.
		Btn_Click(Menu.current.pnl_buttons.FindControl("btn"+id), new MouseEventArgs());
	}
	
	public void ShowIcon(int id, bool show)
	{
		BitControl btn = Menu.current.pnl_buttons.FindControl("btn"+id);
		btn.FindControl("icon").Visible = show;
		btn.FindControl("text").Location = new Point(show ? 35 : 0, btn.FindControl("text").Location.Y);
		btn.FindControl("text").textAnchor = show ? TextAnchor.MiddleLeft : TextAnchor.MiddleCenter;
	}
}
