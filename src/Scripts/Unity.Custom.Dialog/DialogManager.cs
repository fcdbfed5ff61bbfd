using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Unity.Custom.Dialog
{
	public class DialogManager
	{
		public static DialogManager Manager = new DialogManager(); 

		private List<Dialog> allDialogs;

        public DialogManager () 
		{
			allDialogs = new List<Dialog>();
		}

		public List<Dialog> AllDialogs {
			get{ 
				return allDialogs;
			} set{
				allDialogs = value;
			}
		}

		public void AddDialog(Dialog newDialog){
			allDialogs.Add (newDialog);
		}

		public void RemoveDialog(Dialog oldDialog){
			if (allDialogs.Contains (oldDialog)) {
				allDialogs.Remove (oldDialog);
			}
		}

		/// <summary>
		/// Replaces any dialog with the same ID. If there is none, GetDialogByID returns a
		/// placeholder that is not in the list, so the remove does nothing.
		/// </summary>
		public void UpdateDialog(Dialog newDialog){
			RemoveDialog (GetDialogByID (newDialog.ID));
			AddDialog (newDialog);
		}

		public List<string> GetAllDialogIDs(){
			var newList = new List<string> ();
			foreach (Dialog dialog in allDialogs) {
				newList.Add (dialog.ID);     
			}
			return newList;
		}

		/// <summary>
		/// Clears existing dialogs first. On any error the exception is logged and the dialogs
		/// parsed before it stay loaded.
		/// </summary>
		public void LoadXml(string filename)
		{
			try
			{
				allDialogs = new List<Dialog>();
				Dialog newDialog;


				XmlDocument xml = new XmlDocument();
				// With no resolver, external entities and DTDs are not fetched while loading.
				xml.XmlResolver = null;
				xml.Load(filename);

				XmlElement root = xml.DocumentElement;

				foreach (XmlElement element in root.ChildNodes)
				{
					// Each child of the root must be an element with an ID attribute; otherwise
					// the loop throws and loading stops there.
					newDialog = new Dialog (element.Attributes ["ID"].Value);

					// Each child of a Text element adds one entry in document order, so that order
					// gives the language index.
					foreach (XmlElement text in element.GetElementsByTagName("Text"))
					{
						foreach (XmlElement subtext in text.ChildNodes)
						{
							newDialog.AddText (subtext.InnerText); 
						}
					}
						
					foreach (XmlElement audio in element.GetElementsByTagName("Audio"))
					{
						foreach (XmlElement subAudio in audio.ChildNodes)
						{
							newDialog.AddAudio (subAudio.InnerText); 
						}
					}
					allDialogs.Add (newDialog);
				}
			}
			catch (Exception e)
			{
				Debug.Log (e);
			}
		}

		/// <summary>
		/// Same as LoadXml, but parses the given XML string instead of reading a file.
		/// </summary>
		public void LoadXmlFromResources(string text)
		{
			try
			{
				allDialogs = new List<Dialog>();
				Dialog newDialog;


				XmlDocument xml = new XmlDocument();
				xml.XmlResolver = null;
				xml.LoadXml(text);

				XmlElement root = xml.DocumentElement;

				foreach (XmlElement element in root.ChildNodes)
				{
					newDialog = new Dialog (element.Attributes ["ID"].Value);

					foreach (XmlElement textInfo in element.GetElementsByTagName("Text"))
					{
						foreach (XmlElement subtext in textInfo.ChildNodes)
						{
							newDialog.AddText (subtext.InnerText); 
						}
					}

					foreach (XmlElement audio in element.GetElementsByTagName("Audio"))
					{
						foreach (XmlElement subAudio in audio.ChildNodes)
						{
							newDialog.AddAudio (subAudio.InnerText); 
						}
					}
					allDialogs.Add (newDialog);
				}
			}
			catch (Exception e)
			{
				Debug.Log (e);
			}
		}

		/// <summary>
		/// Never returns null: an unknown ID gives a new placeholder dialog. When IDs are
		/// duplicated, the last match wins.
		/// </summary>
		public Dialog GetDialogByID(string id){
			Dialog missingDialog = new Dialog ("NoDialogFound");
			missingDialog.AddText ("ERROR:Dialog Not Found In DialogManager");
			foreach (Dialog dialog in allDialogs) {
				if (dialog.ID.Equals (id)) {
					missingDialog = dialog;
				}
			}
			return missingDialog;
		}


	}
}
