/*
 * Holds one line of dialog as parallel per-language lists of subtitle text and audio names. The
 * static Language picks the index that Text and Audio read, for every dialog at once. Entries are
 * appended in order, so list position is the language number.
 */
using System.Collections.Generic;

namespace Unity.Custom.Dialog
{
	public class Dialog
	{
		static public bool DisplaySubtitles = true;
		static public int Language = 0;
		private string id;
		private List<string> allTexts;
		private List<string> allAudios;

        public Dialog (string dialogID)
		{
			id = dialogID;
			allAudios = new List<string>();
			allTexts = new List<string>();
		}

		/// <summary>
		/// Empty while subtitles are switched off globally; otherwise the current language's text
		/// or a placeholder.
		/// </summary>
		public string Text {
			get{
                if (DisplaySubtitles)
                {
                    return GetCurrentText();
                }
                return string.Empty;
			}
		}

		public string Audio {
			get{
				return GetCurrentAudio();
			}
		}

		public string ID{
			get{
				return id;
			}
		}

		public void AddText(string newText){
			allTexts.Add(newText);
		}

		public void AddAudio(string newAudio){
			allAudios.Add(newAudio);
		}

		/// <summary>
		/// Only replaces an existing slot; an index at or past the end is ignored instead of
		/// growing the list.
		/// </summary>
		public void ChangeText(int language, string newText){
			if (language < allTexts.Count) {
				allTexts [language] = newText;
			}
		}

		public void ChangeAudio(int language, string newAudio){
			if (language < allAudios.Count) {
				allAudios [language] = newAudio;
			}
		}

		/// <summary>
		/// Falls back to the placeholder when Language is past the end, e.g. two texts with
		/// Language 2.
		/// </summary>
		private string GetCurrentText(){
			string text =  "No Text For Current Language!";
			if(allTexts.Count > 0){
				if (allTexts.Count > Language) {
					text = allTexts [Language];
				}
			}
			return text;
		}

		/// <summary>
		/// Returns a fresh copy, so changes a caller makes to it do not alter this dialog.
		/// </summary>
		public List<string> GetAllTexts(){
			var newList = new List<string>();
			foreach (string text in allTexts) {
				newList.Add (text);
			}
			return newList;
		}

		private string GetCurrentAudio(){
			string text = "No Audio For Current language!";
			if(allAudios.Count > 0){
				if (allAudios.Count > Language) {
					text = allAudios [Language];
				}
			}
			return text;
		}

		public List<string>  GetAllAudios(){
			var newList = new List<string>();
			foreach (string text in allAudios) {
				newList.Add (text);
			}
			return newList;
		}
	}
}
