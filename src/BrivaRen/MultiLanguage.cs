/*
 * Applies translated captions to a form and its controls from the name-to-text table that
 * ReadXMLText.Read returns for the form's name. LoadLanguage walks the form's top-level controls.
 * For Panel, GroupBox, TabControl and TabPage it hands the child collection to the recursive
 * GetSetSubControls, and it sets ListView column headers itself. It then replaces each control's
 * Text where the lowercased control name is a key, and does the same for the form title. Type
 * tests use exact GetType() equality, so classes derived from these containers are not descended
 * into.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace BrivaRen
{
  class MultiLanguage
    {
  public static void LoadLanguage(Form form)
        {
          //讀取form表單所需的資料
          //讀取XML資料
          Hashtable hashText = ReadXMLText.Read(form.Name);
          // Read returns null when the language file or its XPath cannot be processed; the form
          // then keeps its designed text.
          if (hashText == null)
          {

          }
          else
          {

            Control.ControlCollection allControl = form.Controls;//讀取form表單內物件數
            try
            {
              // Keys in the table are already lowercased by ReadXMLText, so every lookup below
              // lowercases the control name before checking it.
              foreach (Control ctrl in allControl)
              {
                //在foreach中判斷是不是要讀取子系統
                if (ctrl.GetType() == typeof(Panel))
                {
                  GetSetSubControls(ctrl.Controls, hashText);
                }
                else if (ctrl.GetType() == typeof(GroupBox))
                {
                  GetSetSubControls(ctrl.Controls, hashText);
                }
                else if (ctrl.GetType() == typeof(TabControl))
                {
                  GetSetSubControls(ctrl.Controls, hashText);
                }
                else if (ctrl.GetType() == typeof(TabPage))
                {
                  GetSetSubControls(ctrl.Controls, hashText);
                }
                else if (ctrl.GetType() == typeof(ListView))
                {
                  // Only ListViews directly on the form get header translation; GetSetSubControls
                  // has no ListView branch, so a ListView inside a Panel or TabPage keeps its
                  // designed headers.
                  ListView lstv=(ListView)ctrl;
                  // ListView headers use keys "columnhead0", "columnhead1" and so on; a missing
                  // key leaves that header text as designed.
                  for (int i = 0; i < lstv.Columns.Count; i++)
                  {
                    string colTitle = "columnHead" + i.ToString();
                    if (hashText.Contains(colTitle.ToLower()))
                    {
                      lstv.Columns[i].Text = (string)hashText[colTitle.ToLower()];
                    }
                  }
                }

                // This runs after the container branches too, so a Panel, GroupBox or TabPage can
                // itself get a translated Text as well as its children.
                if (hashText.Contains(ctrl.Name.ToLower()))
                {
                  ctrl.Text = (string)hashText[ctrl.Name.ToLower()];
                }
              }
              // The form's own caption uses the form name as key in the same table, so a control
              // named like the form would receive the same string.
              if (hashText.Contains(form.Name.ToLower()))
              {
                form.Text = (string)hashText[form.Name.ToLower()];
              }
            }
            catch
            {
            }
          }
        }
        /// <summary>
        /// Recurses depth-first through the same four container types. Any exception inside is
        /// rethrown to LoadLanguage, whose empty catch then ends the whole walk, so controls after
        /// the failing one stay untranslated.
        /// </summary>
        private static void GetSetSubControls(Control.ControlCollection controls, Hashtable hashText)
        {
          try
          {
            foreach (Control ctrl in controls)
            {
              //在foreach中判斷是不是要讀取子系統
              if (ctrl.GetType() == typeof(Panel))
              {
                GetSetSubControls(ctrl.Controls, hashText);
              }
              else if (ctrl.GetType() == typeof(GroupBox))
              {
                GetSetSubControls(ctrl.Controls, hashText);
              }
              else if (ctrl.GetType() == typeof(TabControl))
              {
                GetSetSubControls(ctrl.Controls, hashText);
              }
              else if (ctrl.GetType() == typeof(TabPage))
              {
                GetSetSubControls(ctrl.Controls, hashText);
              }

              if (hashText.Contains(ctrl.Name.ToLower()))
              {
                ctrl.Text = (string)hashText[ctrl.Name.ToLower()];
              }
            }
          }
          catch (Exception msg)
          {
              // Only the message is carried over into the new exception.
              throw new Exception(msg.Message);
          }
        }
    }
}
