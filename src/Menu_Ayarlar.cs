/*
 * Settings screen with two binary toggles, game level (easy/hard) and graphic level (low/high),
 * working on the shared Settings.current object. OnStart loads saved settings, shows them in the
 * controls and applies the matching Unity quality values. Each toggle click changes
 * Settings.current at once, and a graphic change also updates quality right away. The values are
 * written to storage only when Next is pressed, after which the previous menu is shown again.
 */
using System;
using UnityEngine;
using Bitverse.Unity.Gui;

public class Menu_Ayarlar : BaseGUIMenu
{
   public static Menu_Ayarlar current;
   public BitControl btn_n1, btn_b1,btn_n2,btn_b2, set1_value,set2_value;
   public Texture img_easy, img_hard;

   protected override void OnAwake()
   {
      current = this;

      // Both buttons of a pair use the same handler, because with only two values stepping either
      // way gives the same result.
      btn_n1.MouseClick += btn_1_click;
      btn_b1.MouseClick += btn_1_click;
      btn_n2.MouseClick += btn_2_click;
      btn_b2.MouseClick += btn_2_click;
   }

   protected override void OnStart()
   {
      // Load must run before the reads below, so that the controls show the stored values and not
      // the defaults.
      Settings.Load();

      set1_value.Image = Settings.current.gameLevel == GameLevel.easy ? img_easy : img_hard;

      set2_value.Text = Settings.current.graphicLevel.ToString().ToUpper();

      UpdateQualitySettings();
   }

   protected override void OnShow()
   {
      Board.HidePanel();
      NavBar.Show(this, NavButton.next, "back", "next");
   }

   public override void OnNextClick()
   {
         try
         {
            Settings.Save();
         }
         catch (Exception ex)
         {
            // A failed save is reported with the app version and the exception message, but it
            // does not block leaving the screen.
            Dialog.Show("Save Settings Error - " + Application.version + " - support@gamestudio.example" + Environment.NewLine + ex.Message);
         }

         // Runs whether or not the save succeeded. Changes already applied stay active for this
         // session even if they were not written.
         Menu.Show(Menu.lastMenu, 0);
   }

   private void btn_1_click(object sender, MouseEventArgs e)
   {
      // Any value other than hard is treated as easy, so the next click sets it to hard.
      if (Settings.current.gameLevel == GameLevel.hard)
      {
         set1_value.Image = img_easy;

         Settings.current.gameLevel = GameLevel.easy;
      }
      else
      {
         set1_value.Image = img_hard;
         Settings.current.gameLevel = GameLevel.hard;
      }
   }

   private void btn_2_click(object sender, MouseEventArgs e)
   {
      if (Settings.current.graphicLevel == GraphicLevel.low)
      {
         Settings.current.graphicLevel = GraphicLevel.high;
      }
      else
      {
         Settings.current.graphicLevel = GraphicLevel.low;
      }

      // Applies the new quality at once, so the player sees the effect before saving.
      UpdateQualitySettings();

      set2_value.Text = Settings.current.graphicLevel.ToString().ToUpper();
   }

   private void UpdateQualitySettings()
   {
      // High uses 2x MSAA and full-resolution textures (masterTextureLimit 0). Low turns MSAA off
      // and drops one mip level, which halves texture resolution.
      if (Settings.current.graphicLevel == GraphicLevel.high)
      {
         QualitySettings.antiAliasing = 2;
         QualitySettings.masterTextureLimit = 0;
      }
      else
      {
         QualitySettings.antiAliasing = 0;
         QualitySettings.masterTextureLimit = 1;
      }
   }
}
