/*
 * One message: its id, whether it has been collected (isGet), its type, and content and reward
 * text per language.
 */
using UnityEngine;

public  class MessageBox {

		public int id ;

		public bool isGet;

		public MessageBoxType type;

		public string content_chij;
		public string content_chif;
		public string content_eng;
		public string content_jap;
		public string content_kor;

		public string reward_chij;
		public string reward_chif;
		public string reward_eng;
		public string reward_jap;
		public string reward_kor;

}
