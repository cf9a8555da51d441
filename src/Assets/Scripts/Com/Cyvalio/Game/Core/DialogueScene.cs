/*
 * Loads a chain of dialogue lines from the shared game resource cache and announces them through
 * an event dispatcher. renderDialogues starts at a given id, and addDialoguesToList follows each
 * line's next id recursively, putting the player's name into the text until a next id of 0 ends
 * the chain. Half a second later, onDialoguesLoaded sends a DIALOGUE_LOADED event that carries the
 * list, the type and the starting id. onDialoguesCompleted sends DIALOGUE_COMPLETE. Awake must run
 * before any other call, because it creates the dispatcher that every event and listener method
 * uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;


namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
	/// <summary>
	/// This class is a reusable component for loading and rendering dialogues between player and character
	/// On one dialogue scene there must be only one dialogue scene
	/// </summary>
	public class DialogueScene:MonoBehaviour,IEventDisptacher
	{		
		private EventDispatcher _event_dispatcher;

		private Dictionary<string,DialogueConfig> dialogue_cache;
		private string _dialog_id;
		private DialogueConfig dialog;

		private List<DialogueConfig> dialog_list;
		private Dictionary<string,CharacterConfig> character_config;
		
		private bool _are_dialogues_loaded;
		/// <summary>
		/// Set to the length of the chain only once the terminating line is reached.
		/// </summary>
		private int _total_no_of_dialogues;
		private int _current_dialogue_count;
		private bool _is_dialog_rendered;

		private string _dialogue_type;
	
	    #region MonoBehaviour Lifecycle Event
		#region Constructor
		public DialogueScene ()
		{
			
		}	
		#endregion

		#region MonoBehaviour Method
		void Awake ()
		{		
			// Created here, so adding listeners or dispatching before Awake would find a null
			// dispatcher.
			this._event_dispatcher=new EventDispatcher(this);
			this.character_config=GameMain.game_resource_cache.character_cache;
			
		}

		
		void  Start ()
		{
		}
		void Update ()
		{
			
			
		}

		void OnGUI(){
			
			if(this._is_dialog_rendered && Config.isInGameDebugMode()){
			}
		}
		#endregion
		#endregion

		
		#region Custom event handlers
		private void onDialoguesCompleted(){
				var table=new Hashtable();
				table["dialog_id"]=this._dialog_id;
				this._is_dialog_rendered=false;
				// Carries only the dialog id, and the rendered flag is already false when
				// listeners receive it.
				var event_comp=new BaseEvent(DIALOGUE_EVENT.DIALOGUE_COMPLETE.ToString(),table);			
				this._event_dispatcher.dispatchEvent (event_comp);
		}
		#endregion

		#region Custom methods
		public void renderDialogues(string dialog_id){
				// Each render gets a new list, so lines from an earlier chain are not carried
				// over.
				this.dialog_list = new List<DialogueConfig>();						

				this.dialogue_cache=GameMain.game_resource_cache.dialogue_cache;	
				// dialog_id must be a key in the cache, because the indexer throws otherwise. The
				// type comes only from the starting line; if that is empty, the type from a
				// previous render is kept.
				if(this.dialogue_cache[dialog_id].type!=System.String.Empty) 
						this._dialogue_type=this.dialogue_cache[dialog_id].type;

				this._dialog_id=dialog_id;

				this.addDialoguesToList(dialog_id);//intial dialogue 
			

		}
		


			private void addDialoguesToList(string dialog_id){

				// A missing id ends the recursion without setting the total or scheduling the
				// loaded event.
				if(this.dialogue_cache.ContainsKey(dialog_id)){
						this.dialog = this.dialogue_cache[dialog_id];
						// The text is replaced on the cached instance itself, so the substitution
						// stays in the shared cache.
						this.dialog.text = this.replaceString(this.dialog.text);
						this.dialog_list.Add(this.dialog);

							int next_dialogue_id = int.Parse(this.dialog.play_next_dialogue_id);
							if (next_dialogue_id !=0) {
									addDialoguesToList (this.dialog.play_next_dialogue_id);
							}else{
									this._total_no_of_dialogues=this.dialog_list.Count;
									// Invoke finds onDialoguesLoaded by name, so renaming that
									// method breaks this call.
									this.Invoke("onDialoguesLoaded", 0.5f);
									return;
									
							}
				}
				
				

			}

			private string replaceString(string input_str){

				string newString;

				// Every #UN# in the input becomes the player's user name, wrapped in the markers
				// shown.
				string keyString =System.String.Concat("[99ff00]", GameMain.player_data.user_name, "[-]" );
			 newString= input_str.Replace("#UN#", keyString);
			return newString;
			}
		 private void onDialoguesLoaded(){
				this._are_dialogues_loaded=true;
				this._current_dialogue_count=0;
				var table=new Hashtable();
				table["dialogue_list"]=this.dialog_list;
				table["dialogue_type"]=this._dialogue_type;
				table["dialog_id"]=this._dialog_id;
				this._is_dialog_rendered=true;
				var event_comp=new BaseEvent(DIALOGUE_EVENT.DIALOGUE_LOADED.ToString(),table);			
				this._event_dispatcher.dispatchEvent (event_comp);
				// Cancels any other pending call to this method on this component, so an
				// overlapping render does not announce a second time.
				this.CancelInvoke("onDialoguesLoaded");
		}

		private void sendEvent(){
		


		}


		#endregion

		#region interface methods
		
		/// <summary>
		/// This method and the three after it forward to the dispatcher created in Awake.
		/// </summary>
		public void addEventListener (string type, EventListenerDelegate listener, Hashtable values = null)
		{
			this._event_dispatcher.addEventListener (type,listener,values);
		}
		
		public void dispatchEvent (BaseEvent evt)
		{
			this._event_dispatcher.dispatchEvent (evt);
		}
		
		public void clearListeners ()
		{
			this._event_dispatcher.clearListeners ();
		}
		
		public void removeEventListener (string type,EventListenerDelegate listener)
		{
			this._event_dispatcher.removeEventListener (type,listener);
		}
		#endregion
	}
}
