/*
 * Builds one unscramble item per Data.listOfSentences entry and runs its checking, locking,
 * saving, restoring and reshuffling. In each item, child 0 is the write panel (WritePanel), child
 * 1 is the word pool holding WordClick tiles and SentenceClick, and child 2 is a button with
 * RemoveWord. Items are matched to Data and Save entries by their ActivityObjects index, so that
 * list keeps Data's order. OnRestart moves placed words back, restores visuals, shuffles and
 * rebuilds the save list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
namespace lib
{
	public class UnscrambleClick : Unscramble
	{
		/// <summary>
		/// Scratch list filled by WordToReset and drained by SetWordsBack, cleared at the start of
		/// each restart.
		/// </summary>
		private List<Transform> ObjectsToReset = new List<Transform>();

		public override void CreateSentences()
		{
			foreach(string sentence in Data.listOfSentences)
			{
				GameObject obj = Instantiate(sentencePrefab);
				// Empty pieces are kept. All but the last piece become tiles, and stringText joins
				// those pieces with no separator. Example: 'A |B|.' gives tiles 'A ' and 'B',
				// stringText 'A B', and '.' as the label.
				List<string> wordsPerList = new List<string>(sentence.Split(new string[] {"|"}, StringSplitOptions.None));


				for(int i = 0; i < wordsPerList.Count; i++)
				{
					string st = wordsPerList[i];
					// The last piece is found by position, so a word equal to the final piece
					// still gets its tile.
					if(i != wordsPerList.Count - 1)
					{
						GameObject word = Instantiate(wordPrefab);

						word.transform.GetChild(0).GetComponent<Text>().text = st;

						// The first tile goes through LowercaseFirst only when the sentence index
						// is absent from Data.nonCapitalized. stringText still gets the unchanged
						// piece, so checks also accept the UppercaseFirst form.
						if(!Data.nonCapitalized.Contains(Data.listOfSentences.IndexOf(sentence)))
						{
							if(i == 0)
							{
								word.transform.GetChild(0).GetComponent<Text>().text = word.transform.GetChild(0).GetComponent<Text>().text.LowercaseFirst();
							}
						}
						word.transform.SetParent(obj.transform.GetChild(1).transform, false);
						word.GetComponent<WordClick>().sentenceParent = word.transform.parent.gameObject;

						obj.transform.GetChild(1).GetComponent<SentenceClick>().stringText += st;
					}
					else	
					{
						// The final piece becomes the text of the label at write panel child 0/0/0
						// instead of a tile.
						obj.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = st;
					}
				}
				LayoutRebuilder.ForceRebuildLayoutImmediate(obj.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>());

				obj.transform.SetParent(mainContainer.transform, false);
				// Each new item is placed first, so items show in reverse Data order while
				// ActivityObjects keeps Data order.
				obj.transform.SetAsFirstSibling();
				ActivityObjects.Add(obj);
			}


			Canvas.ForceUpdateCanvases();
		}

		public override void SaveSentences(GameObject obj)
		{
			SentenceSave sentenceSave = new SentenceSave();

			sentenceSave.stringText = obj.transform.GetChild(1).GetComponent<SentenceClick>().stringText;
			sentenceSave.isCorrect = obj.transform.GetChild(1).GetComponent<SentenceClick>().isCorrect;
			Save.sentences.Add(sentenceSave);
		}

		public override void LoadSentencesSave(GameObject obj)
		{
			// Save.sentences is read by ActivityObjects index, so it must be filled in that order,
			// as OnRestart does.
			obj.transform.GetChild(1).GetComponent<SentenceClick>().isCorrect = Save.sentences[ActivityObjects.IndexOf(obj)].isCorrect;
			if(obj.transform.GetChild(1).GetComponent<SentenceClick>().isCorrect)
			{
				obj.AddComponent<CorrectKnob>();
			}
		}

		public override void OnRestart(RestartEvent e)
		{
			ObjectsToReset.Clear();

			// All children are collected before any is moved, because reparenting during a foreach
			// over the panel would alter the enumeration. SetWordsBack then moves only the
			// WordClick children.
			ActivityObjects.ForEach(WordToReset);
			ObjectsToReset.ForEach(SetWordsBack);
			// ResetSentences clears isCorrect before Shuffle, so items solved earlier are
			// reshuffled too.
			ActivityObjects.ForEach(ResetSentences);

			ActivityObjects.ForEach (EnableObjects);

			Shuffle ();

			Save.sentences.Clear();
			ActivityObjects.ForEach(SaveSentences);
		}

		/// <summary>
		/// Enables buttons
		/// </summary>
		/// <param name="obj">Object.</param>
		private void EnableObjects (GameObject obj)
		{
			foreach(Transform child in obj.transform)
			{
				if(child.GetComponent<WritePanel>()) child.GetComponent<WritePanel>().enabled = true;
				child.transform.parent.GetChild(2).GetComponent<Button>().interactable = true;
				child.transform.parent.GetChild(2).GetComponent<RemoveWord>().enabled= true;
			}
		}

		private void SetWordsBack(Transform obj)
		{
			if(obj.GetComponent<WordClick>())
			{
				// A placed word's parent is the write panel, so parent.parent is the item and its
				// child 1 is the pool.
				obj.SetParent(obj.parent.parent.GetChild(1), false);
			}
		}

		/// <summary>
		/// Removes changes made to the sentences on win.
		/// </summary>
		/// <param name="obj">The object.</param>
		private void WordToReset (GameObject obj)
		{
			Transform wordsPanel = obj.transform.GetChild(0);

			List<string> wordsPerList = new List<string>(Data.listOfSentences[ActivityObjects.IndexOf(obj)].Split(new string[] {"|"}, StringSplitOptions.None));
			if(!Data.nonCapitalized.Contains(ActivityObjects.IndexOf(obj)))
			{
				if(wordsPanel.GetChild(0).GetChild(0).GetComponent<Text>().text == wordsPerList[0])
				{
					wordsPanel.GetChild(0).GetChild(0).GetComponent<Text>().text = wordsPanel.GetChild(0).GetChild(0).GetComponent<Text>().text.LowercaseFirst();
				}
			}

			foreach(Transform word in wordsPanel)
			{
				ObjectsToReset.Add(word);
			}

			//Reseting padding
			foreach(Transform word in wordsPanel)
			{
				// Words are inserted at childCount - 2, so the last child stays the same element.
				// Its left padding goes from DisableObjects' -5 back to 10.
				if(word.GetSiblingIndex() == obj.transform.GetChild(0).childCount - 1)
				{
					word.GetComponent<HorizontalLayoutGroup>().padding.left = 10;
				}
				//Force layout update
				LayoutRebuilder.ForceRebuildLayoutImmediate(obj.transform.GetChild(0).GetComponent<RectTransform>());
			}

		}



		public override void ResetSentences(GameObject obj)
		{


			obj.transform.GetChild(1).GetComponent<SentenceClick>().isCorrect = false;
			// Undoes the look WritePanel.setWords gives a placed word: padding wordSpaceH, grey
			// text, the stored wordColor and clicking enabled.
			foreach(Transform child in obj.transform.GetChild(1))
			{
				//visuals
				child.GetComponent<HorizontalLayoutGroup>().padding.right = wordSpaceH;
				child.GetComponent<HorizontalLayoutGroup>().padding.left = wordSpaceH;
				child.transform.GetChild(0).GetComponent<Text>().color = new Color32(100, 100, 100, 255);
				child.GetComponent<Image>().color = child.GetComponent<WordClick>().wordColor;

				child.GetComponent<WordClick>().enabled = true;
			}
			//Force layout update
			LayoutRebuilder.ForceRebuildLayoutImmediate(obj.transform.GetChild(1).GetComponent<RectTransform>());
		}

		/// <summary>
		/// Checks if sentenced is correct
		/// If is correct
		/// Sets correct knob
		/// </summary>
		/// <param name="obj">The object.</param>
		public override void CheckIfCorrect(GameObject obj)
		{

			string constructedSentence = "";

			// Texts of the WordClick children of the write panel join in sibling order with no
			// separator, matching how stringText was built. Each match adds a CorrectKnob and one
			// point.
			foreach(Transform child in obj.transform)
			{
				if(child.GetComponent<WritePanel>())
				{

					foreach(Transform word in child)
					{
						//Save the string
						if(word.GetComponent<WordClick>()) constructedSentence += word.GetChild(0).GetComponent<Text>().text;
					}

					//Compare string to target string
					if(obj.transform.GetChild(1).GetComponent<SentenceClick>().stringText == constructedSentence ||
					   obj.transform.GetChild(1).GetComponent<SentenceClick>().stringText == constructedSentence.UppercaseFirst())
					{
						obj.transform.GetChild(1).GetComponent<SentenceClick>().isCorrect = true;
						obj.AddComponent<CorrectKnob>();
						activityData.score++;
					}
				}
			}
		}


		/// <summary>
		/// Disables objects when completed
		/// </summary>
		/// <param name="obj">The object.</param>
		public override void DisableObjects(GameObject obj)
		{
			if(obj.transform.GetChild(1).GetComponent<SentenceClick>().isCorrect)
			{
				List<Transform> tempObjects = new List<Transform>();
				// Children are copied first, since moving them out of the pool during a foreach
				// over it would alter the enumeration.
				foreach(Transform child in obj.transform.GetChild(1))
				{
					tempObjects.Add(child);
				}



				//Remove all words from wordsBox and remove missing space
				foreach(Transform child in tempObjects)
				{
					child.SetParent(obj.transform.GetChild(0) , false);
					// After SetParent the tile is last. childCount - 2 puts it just before the
					// final child: with 4 children it goes to index 2.
					child.SetSiblingIndex(obj.transform.GetChild(0).childCount - 2);

					//visuals
					child.GetComponent<HorizontalLayoutGroup>().padding.right = 7;
					child.GetComponent<HorizontalLayoutGroup>().padding.left = 7;
					child.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
					child.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

					child.GetComponent<WordClick>().enabled = false;
				}





				obj.transform.GetChild(0).GetComponent<WritePanel>().enabled = false;
				obj.transform.GetChild(2).GetComponent<Button>().interactable = false;	//Button
				obj.transform.GetChild(2).GetComponent<RemoveWord>().enabled= false;	//Button
				// End remove all words from wordsBox

				//Reseting padding
				foreach(Transform word in obj.transform.GetChild(0))
				{
					if(word.GetSiblingIndex() == obj.transform.GetChild(0).childCount - 1)
					{
						word.GetComponent<HorizontalLayoutGroup>().padding.left = -5;
					}
				}

				// The label at child 0/0/0, set to the last piece in CreateSentences, goes through
				// UppercaseFirst.
				obj.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = obj.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text.UppercaseFirst();

			}

			//Force layout update
			LayoutRebuilder.ForceRebuildLayoutImmediate(obj.transform.GetChild(0).GetComponent<RectTransform>());
			// The layout rebuild and canvas update run whether or not the item is solved.
			Canvas.ForceUpdateCanvases();
		}


		/// <summary>
		/// Shuffle sentences
		/// </summary>
		public override void Shuffle()
		{
			foreach(GameObject sentence in ActivityObjects)
			{
				if(!sentence.transform.GetChild(1).GetComponent<SentenceClick>().isCorrect)
				{
					swapWords(sentence);
				}
			}
		}

		/// <summary>
		/// Swap words from the sentence
		/// </summary>
		/// <param name="sentence">Sentence.</param>
		private void swapWords(GameObject sentence)
		{

			//Randomize the siblingIndex
			foreach(Transform child in sentence.transform.GetChild(1))
			{
				// Random.Range with int bounds excludes the maximum, so each index is 0 to
				// childCount - 1.
				child.SetSiblingIndex(UnityEngine.Random.Range(0, sentence.transform.GetChild(1).transform.childCount));
			}
			//Recreate the string
			string newString = String.Empty;
			foreach(Transform word in sentence.transform.GetChild(1))
			{
				newString += word.GetChild(0).GetComponent<Text>().text;
			}
			//Compare strings; the first word may have been lowercased
			if((sentence.transform.GetChild(1).GetComponent<SentenceClick>().stringText == newString ||
			    sentence.transform.GetChild(1).GetComponent<SentenceClick>().stringText == newString.UppercaseFirst())
			   && sentence.transform.GetChild(1).childCount > 1)
			{
				// Reshuffles while the order still spells the target. A single-tile pool is left
				// as is, since any order matches.
				swapWords(sentence);
			}
		}
	}
}
