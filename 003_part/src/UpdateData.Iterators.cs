/*
 * Coroutine state machines built on Boo.Lang generators that send player data (backpack items,
 * fairies and rings) to server pages through UpdateData's UpdatePhp and UpdatePhpPOST coroutines.
 * Each outer generator copies its constructor arguments into fields, and every GetEnumerator call
 * passes them to a fresh nested enumerator, so each enumeration runs the request again from the
 * start. An enumerator's MoveNext does its setup on the first call and yields the Coroutine
 * returned by owner.StartCoroutine_Auto, so the Unity caller waits for it; the next call finishes.
 * Most wrappers switch the shared GlobalVariable.state to owner.updateState during the request and
 * restore the stateBuffer they were given afterwards. Batch versions join one entry per item with
 * ";" and attach the token to every entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

public partial class UpdateData : MonoBehaviour
{
	internal sealed partial class bn : GenericGenerator<Coroutine>
	{
		internal sealed partial class bo : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			/// <summary>
			/// Builds a single-item query from backpack slot apf and yields the UpdatePhp coroutine
			/// started on apg for propsPage. The second call moves to state 1, and that call and
			/// any later ones return false.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					ape = null;
					// Example: id 7 and an item with nr 3 and count 2 give
					// user_id=7&item_id=3&count=2.
					ape = (("user_id=" + GlobalVariable.id) + "&item_id=" + GlobalVariable.player.backpack[apf].nr) + "&count=" + GlobalVariable.player.backpack[apf].getCount();
					_current = apg.StartCoroutine_Auto(apg.UpdatePhp(apg.propsPage, ape));
					_state = 2;
					return true;
				case 2:
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Generator for updating one prop by index. It stores the index, the state to restore and the
	/// owning UpdateData, and passes all three to a new bq on each enumeration.
	/// </summary>
	[Serializable]
	internal sealed class bp : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class bq : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal int index;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public bq(int index, stateType stateBuffer, UpdateData self_)
			{
				this.index = index;
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			/// <summary>
			/// The first call sets GlobalVariable.state to owner.updateState, starts
			/// UpdateProps(index) and yields it. The second call runs only after that coroutine
			/// ends and restores stateBuffer. Any later call returns false at once.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// The global state stays at updateState for the whole request. If the
					// enumerator is dropped before its second MoveNext, stateBuffer is never put
					// back.
					GlobalVariable.state = owner.updateState;
					if (owner.debugMode)
					{
						Debug.Log("[Update Prop] : " + index + ", " + stateBuffer);
					}
					_current = owner.StartCoroutine_Auto(owner.UpdateProps(index));
					_state = 2;
					return true;
				case 2:
					// The caller's state is restored only after the inner coroutine has completed,
					// so nothing sees the old state while the request is in flight.
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal int index;

		internal stateType stateBuffer;

		internal UpdateData owner;

		public bp(int index, stateType stateBuffer, UpdateData self_)
		{
			this.index = index;
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		/// <summary>
		/// Each call returns an independent enumerator, so enumerating this object twice sends two
		/// requests.
		/// </summary>
		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new bq(index, stateBuffer, owner);
		}
	}

	/// <summary>
	/// Same shape as bp, but it updates all props at once through UpdateAllProps and needs no
	/// index.
	/// </summary>
	[Serializable]
	internal sealed class br : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class bs : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal stateType stateBuffer;

			internal UpdateData owner;

			public bs(stateType stateBuffer, UpdateData self_)
			{
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					GlobalVariable.state = owner.updateState;
					if (owner.debugMode)
					{
						Debug.Log(("[Update All Props] : " + stateBuffer));
					}
					_current = owner.StartCoroutine_Auto(owner.UpdateAllProps());
					_state = 2;
					return true;
				case 2:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal stateType stateBuffer;

		internal UpdateData owner;

		public br(stateType stateBuffer, UpdateData self_)
		{
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new bs(stateBuffer, owner);
		}
	}

	/// <summary>
	/// Generator that sends every backpack item to propsPage in one UpdatePhpPOST request.
	/// </summary>
	[Serializable]
	internal sealed class bt : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class bu : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string query;

			internal int index;

			internal UpdateData owner;

			public bu(UpdateData self_)
			{
				owner = self_;
			}

			/// <summary>
			/// Builds one ";"-separated query over the whole backpack and yields the POST
			/// coroutine. With an empty backpack it yields nothing, so the first call already
			/// returns false. Unlike the wrappers above, it never changes GlobalVariable.state.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					query = string.Empty;
					if (GlobalVariable.player.backpack.Length != 0)
					{
						// index is a field rather than a local, so its value survives across
						// MoveNext calls; after the loop it equals the backpack length.
						for (index = 0; index < GlobalVariable.player.backpack.Length; index++)
						{
							// Only the first entry omits the ";" separator. Example: id 7, token T
							// and items (nr 3, count 2) and (nr 5, count 1) give
							// user_id=7&item_id=3&count=2&token=T;user_id=7&item_id=5&count=1&token=T.
							if (index == 0)
							{
								query = query + "user_id=" + GlobalVariable.id + "&item_id=" + GlobalVariable.player.backpack[index].nr + "&count=" + GlobalVariable.player.backpack[index].getCount() + "&token=" + GlobalVariable.token;
							}
							else
							{
								query = query + ";" + "user_id=" + GlobalVariable.id + "&item_id=" + GlobalVariable.player.backpack[index].nr + "&count=" + GlobalVariable.player.backpack[index].getCount() + "&token=" + GlobalVariable.token;
							}
						}
						if (owner.debugMode)
						{
							// The log shows the token as ***. The empty check is needed because
							// string.Replace throws when its old value is empty.
							Debug.Log(string.IsNullOrEmpty(GlobalVariable.token) ? query : query.Replace(GlobalVariable.token, "***"));
						}
						// UpdateProps is passed as a method group, not called, so UpdatePhpPOST
						// receives the method itself.
						_current = owner.StartCoroutine_Auto(owner.UpdatePhpPOST(owner.propsPage, query, owner.UpdateProps));
						_state = 2;
						return true;
					}
					// Reached only when the backpack is empty. _state is not advanced here, so
					// calling MoveNext again would run this branch again.
					break;
				case 2:
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal UpdateData owner;

		public bt(UpdateData self_)
		{
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new bu(owner);
		}
	}

	/// <summary>
	/// Generator that sends one fairy, chosen by index, to fairyPage through UpdatePhp. It has no
	/// state swap.
	/// </summary>
	[Serializable]
	internal sealed class bv : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class bw : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string query;

			internal int index;

			internal UpdateData owner;

			public bw(int index, UpdateData self_)
			{
				this.index = index;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					query = null;
					// All fairy fields come from getFairyInfoStr(index), which is appended
					// directly after the id with no separator added here. This single-fairy query
					// carries no token.
					query = "user_id=" + GlobalVariable.id + GlobalVariable.player.getFairyInfoStr(index);
					if (owner.debugMode)
					{
						Debug.Log(query);
					}
					_current = owner.StartCoroutine_Auto(owner.UpdatePhp(owner.fairyPage, query));
					_state = 2;
					return true;
				case 2:
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal int index;

		internal UpdateData owner;

		public bv(int index, UpdateData self_)
		{
			this.index = index;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new bw(index, owner);
		}
	}

	/// <summary>
	/// Generator that wraps UpdateFairy(index) in the updateState/stateBuffer swap; its enumerator
	/// is bz.
	/// </summary>
	[Serializable]
	internal sealed class bx : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class bz : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal int index;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public bz(int index, stateType stateBuffer, UpdateData self_)
			{
				this.index = index;
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					GlobalVariable.state = owner.updateState;
					if (owner.debugMode)
					{
						Debug.Log(("[Update Fairy] : " + stateBuffer));
					}
					_current = owner.StartCoroutine_Auto(owner.UpdateFairy(index));
					_state = 2;
					return true;
				case 2:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal int index;

		internal stateType stateBuffer;

		internal UpdateData owner;

		public bx(int index, stateType stateBuffer, UpdateData self_)
		{
			this.index = index;
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new bz(index, stateBuffer, owner);
		}
	}

	/// <summary>
	/// Like bx, but it selects the fairy by database ID and so calls the UpdateFairy overload that
	/// takes a string.
	/// </summary>
	[Serializable]
	internal sealed class ca : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class cb : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string databaseID;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public cb(string databaseID, stateType stateBuffer, UpdateData self_)
			{
				this.databaseID = databaseID;
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					GlobalVariable.state = owner.updateState;
					if (owner.debugMode)
					{
						Debug.Log(("[Update Fairy With DatabaseID] : " + stateBuffer));
					}
					_current = owner.StartCoroutine_Auto(owner.UpdateFairy(databaseID));
					_state = 2;
					return true;
				case 2:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal string databaseID;

		internal stateType stateBuffer;

		internal UpdateData owner;

		public ca(string databaseID, stateType stateBuffer, UpdateData self_)
		{
			this.databaseID = databaseID;
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new cb(databaseID, stateBuffer, owner);
		}
	}

	/// <summary>
	/// Resolves a database ID to a fairy index, then runs UpdateFairy(int) with no state swap and
	/// no debug log.
	/// </summary>
	[Serializable]
	internal sealed class cc : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class cd : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string databaseID;

			internal UpdateData owner;

			public cd(string databaseID, UpdateData self_)
			{
				this.databaseID = databaseID;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// player.query must return a Fairies for databaseID. Otherwise the as-cast
					// yields null, and reading index throws before any coroutine starts.
					_current = owner.StartCoroutine_Auto(owner.UpdateFairy((GlobalVariable.player.query(databaseID, typeof(Fairies)) as Fairies).index));
					_state = 2;
					return true;
				case 2:
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal string databaseID;

		internal UpdateData owner;

		public cc(string databaseID, UpdateData self_)
		{
			this.databaseID = databaseID;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new cd(databaseID, owner);
		}
	}

	/// <summary>
	/// Generator that sends all fairies to fairyPage in one POST and restores the caller's state
	/// when it is done.
	/// </summary>
	[Serializable]
	internal sealed class ce : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class cf : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string query;

			internal int index;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public cf(stateType stateBuffer, UpdateData self_)
			{
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					query = string.Empty;
					GlobalVariable.state = owner.updateState;
					if (owner.debugMode)
					{
						Debug.Log(("[Update All Fairies] : " + stateBuffer));
					}
					// With no fairies, the state is restored at once and the first call returns
					// false without yielding. _state is left unchanged here.
					if (GlobalVariable.player.fairies.Length == 0)
					{
						GlobalVariable.state = stateBuffer;
						break;
					}
					// Each entry is user_id, the getFairyInfoStr text and the token. Every entry
					// after the first is prefixed with ";", the same format as the backpack batch.
					for (index = 0; index < GlobalVariable.player.fairies.Length; index++)
					{
						if (index == 0)
						{
							query = query + "user_id=" + GlobalVariable.id + GlobalVariable.player.getFairyInfoStr(index) + "&token=" + GlobalVariable.token;
						}
						else
						{
							query = query + ";" + "user_id=" + GlobalVariable.id + GlobalVariable.player.getFairyInfoStr(index) + "&token=" + GlobalVariable.token;
						}
					}
					if (owner.debugMode)
					{
						Debug.Log(string.IsNullOrEmpty(GlobalVariable.token) ? query : query.Replace(GlobalVariable.token, "***"));
					}
					// UpdateFairy is passed as a method group, so the overload that binds is the
					// one matching the delegate type UpdatePhpPOST expects.
					_current = owner.StartCoroutine_Auto(owner.UpdatePhpPOST(owner.fairyPage, query, owner.UpdateFairy));
					_state = 2;
					return true;
				case 2:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal stateType stateBuffer;

		internal UpdateData owner;

		public ce(stateType stateBuffer, UpdateData self_)
		{
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new cf(stateBuffer, owner);
		}
	}

	/// <summary>
	/// Generator that asks deleteFairyPage to remove one fairy, identified by both its database ID
	/// and its number, while the state swap is in effect.
	/// </summary>
	[Serializable]
	internal sealed class cg : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class ch : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string query;

			internal string fairyDatabaseID;

			internal int fairyNr;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public ch(string fairyDatabaseID, int fairyNr, stateType stateBuffer, UpdateData self_)
			{
				this.fairyDatabaseID = fairyDatabaseID;
				this.fairyNr = fairyNr;
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					GlobalVariable.state = owner.updateState;
					query = null;
					// Example: id 7, database ID 42 and fairy 3 give
					// user_id=7&db_id=42&fairy_id=3.
					query = "user_id=" + GlobalVariable.id + "&db_id=" + fairyDatabaseID + "&fairy_id=" + fairyNr;
					if (owner.debugMode)
					{
						Debug.Log("[Delete Fairy] : " + fairyDatabaseID);
					}
					_current = owner.StartCoroutine_Auto(owner.UpdatePhp(owner.deleteFairyPage, query));
					_state = 2;
					return true;
				case 2:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal string fairyDatabaseID;

		internal int fairyNr;

		internal stateType stateBuffer;

		internal UpdateData owner;

		public cg(string fairyDatabaseID, int fairyNr, stateType stateBuffer, UpdateData self_)
		{
			this.fairyDatabaseID = fairyDatabaseID;
			this.fairyNr = fairyNr;
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new ch(fairyDatabaseID, fairyNr, stateBuffer, owner);
		}
	}

	/// <summary>
	/// Generator that sends one ring to ringPage. The query form depends on whether the ring's
	/// databaseIdentifier equals the string "0".
	/// </summary>
	[Serializable]
	internal sealed class cj : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class ck : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string query;

			internal int index;

			internal UpdateData owner;

			public ck(int index, UpdateData self_)
			{
				this.index = index;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					query = null;
					// A databaseIdentifier of "0" leaves db_id out, and the log reads "Add new
					// one". Any other value is sent as db_id, and the log reads "Update old one".
					// index must be a valid rings position; it is not checked here.
					if (GlobalVariable.player.rings[index].databaseIdentifier == "0")
					{
						query = ("user_id=" + GlobalVariable.id + "&ring_id=" + GlobalVariable.player.rings[index].nr + "&lv=") + GlobalVariable.player.rings[index].level;
						if (owner.debugMode)
						{
							Debug.Log("Add new one");
						}
					}
					else
					{
						// Example: id 7, db ID 9, ring nr 2 and level 5 give
						// user_id=7&db_id=9&ring_id=2&lv=5.
						query = (((("user_id=" + GlobalVariable.id + "&db_id=") + GlobalVariable.player.rings[index].databaseIdentifier + "&ring_id=") + GlobalVariable.player.rings[index].nr + "&lv=") + GlobalVariable.player.rings[index].level);
						if (owner.debugMode)
						{
							Debug.Log("Update old one");
						}
					}
					_current = owner.StartCoroutine_Auto(owner.UpdatePhp(owner.ringPage, query));
					_state = 2;
					return true;
				case 2:
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal int index;

		internal UpdateData owner;

		public cj(int index, UpdateData self_)
		{
			this.index = index;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new ck(index, owner);
		}
	}

	/// <summary>
	/// Generator that wraps UpdateRing(index) in the updateState/stateBuffer swap. Its debug log
	/// shows the index rather than the saved state.
	/// </summary>
	[Serializable]
	internal sealed class cl : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class cm : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal int index;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public cm(int index, stateType stateBuffer, UpdateData self_)
			{
				this.index = index;
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					GlobalVariable.state = owner.updateState;
					if (owner.debugMode)
					{
						Debug.Log(("[Update Ring] : " + index));
					}
					_current = owner.StartCoroutine_Auto(owner.UpdateRing(index));
					_state = 2;
					return true;
				case 2:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal int index;

		internal stateType stateBuffer;

		internal UpdateData owner;

		public cl(int index, stateType stateBuffer, UpdateData self_)
		{
			this.index = index;
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new cm(index, stateBuffer, owner);
		}
	}

	/// <summary>
	/// Generator that sends every ring in one POST, then reloads ring data, then restores the
	/// caller's state.
	/// </summary>
	[Serializable]
	internal sealed class cn : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class co : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string query;

			internal string entry;

			internal int index;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public co(stateType stateBuffer, UpdateData self_)
			{
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			/// <summary>
			/// Runs in three steps. The first call yields the batch POST, the second yields
			/// getRingData, and the third restores stateBuffer and ends. getRingData therefore
			/// starts only after the POST coroutine has finished.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					query = string.Empty;
					entry = null;
					GlobalVariable.state = owner.updateState;
					if (owner.debugMode)
					{
						Debug.Log("[Update All Rings]" + stateBuffer);
					}
					// With no rings, the state is restored at once and the first call returns
					// false without sending or reloading anything.
					if (GlobalVariable.player.rings.Length == 0)
					{
						GlobalVariable.state = stateBuffer;
						break;
					}
					for (index = 0; index < GlobalVariable.player.rings.Length; index++)
					{
						// Each ring's entry follows the same "0" rule as ck. entry is rebuilt on
						// every pass and then appended with the token and, after the first ring, a
						// ";" prefix.
						if (GlobalVariable.player.rings[index].databaseIdentifier == "0")
						{
							entry = ("user_id=" + GlobalVariable.id + "&ring_id=" + GlobalVariable.player.rings[index].nr + "&lv=") + GlobalVariable.player.rings[index].level;
						}
						else
						{
							entry = (((("user_id=" + GlobalVariable.id + "&db_id=") + GlobalVariable.player.rings[index].databaseIdentifier + "&ring_id=") + GlobalVariable.player.rings[index].nr + "&lv=") + GlobalVariable.player.rings[index].level);
						}
						if (index == 0)
						{
							query = query + entry + "&token=" + GlobalVariable.token;
						}
						else
						{
							query = query + ";" + entry + "&token=" + GlobalVariable.token;
						}
					}
					// UpdateRing is passed as a method group for UpdatePhpPOST to use. This batch
					// query is never logged.
					_current = owner.StartCoroutine_Auto(owner.UpdatePhpPOST(owner.ringPage, query, owner.UpdateRing));
					_state = 2;
					return true;
				case 2:
					// Runs only after the POST coroutine has completed, so the ring data is read
					// after the batch request ends.
					_current = owner.StartCoroutine_Auto(owner.getRingData());
					_state = 3;
					return true;
				case 3:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal stateType stateBuffer;

		internal UpdateData owner;

		public cn(stateType stateBuffer, UpdateData self_)
		{
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new co(stateBuffer, owner);
		}
	}

	/// <summary>
	/// Generator that removes one ring by database ID. It sends a remove=1 flag to the same
	/// ringPage used for ring updates.
	/// </summary>
	[Serializable]
	internal sealed class cp : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed class cq : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string query;

			internal string ringDatabaseID;

			internal stateType stateBuffer;

			internal UpdateData owner;

			public cq(string ringDatabaseID, stateType stateBuffer, UpdateData self_)
			{
				this.ringDatabaseID = ringDatabaseID;
				this.stateBuffer = stateBuffer;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					GlobalVariable.state = owner.updateState;
					query = null;
					// Example: id 7 and database ID 9 give user_id=7&db_id=9&remove=1. The ring
					// number and level are not sent.
					query = "user_id=" + GlobalVariable.id + "&db_id=" + ringDatabaseID + "&remove=1";
					if (owner.debugMode)
					{
						Debug.Log("[Delete Ring] : " + ringDatabaseID);
					}
					_current = owner.StartCoroutine_Auto(owner.UpdatePhp(owner.ringPage, query));
					_state = 2;
					return true;
				case 2:
					GlobalVariable.state = stateBuffer;
					_state = 1;
					break;
				case 1:
					break;
				}
				return false;
			}
		}

		internal string ringDatabaseID;

		internal stateType stateBuffer;

		internal UpdateData owner;

		public cp(string ringDatabaseID, stateType stateBuffer, UpdateData self_)
		{
			this.ringDatabaseID = ringDatabaseID;
			this.stateBuffer = stateBuffer;
			owner = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new cq(ringDatabaseID, stateBuffer, owner);
		}
	}

	[Serializable]
	internal sealed partial class cr : GenericGenerator<Coroutine>
	{
		[Serializable]
		internal sealed partial class cs : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal string asg;

			/// <summary>
			/// Holds the index passed to the constructor.
			/// </summary>
			internal int ash;

			/// <summary>
			/// Holds the owning UpdateData passed to the constructor.
			/// </summary>
			internal UpdateData asi;

			public cs(int index, UpdateData self_)
			{
				ash = index;
				asi = self_;
			}
		}

		/// <summary>
		/// Index copied into each new cs.
		/// </summary>
		internal int ase;

		/// <summary>
		/// Owning UpdateData copied into each new cs.
		/// </summary>
		internal UpdateData asf;

		public cr(int index, UpdateData self_)
		{
			ase = index;
			asf = self_;
		}

		/// <summary>
		/// Returns a fresh cs built from ase and asf, so every enumeration starts from its own
		/// state.
		/// </summary>
		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new cs(ase, asf);
		}
	}
}
