using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.SignalChain;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.LevelledSignalChain
{
	/// <summary>
	/// An object of this class gathers multiple LevelledSignalChainChangedEventArgs objects
	/// to produce an combined LevelledSignalChainChangedEventArgs object.
	/// The combined object combines informations about which parts of the LevelledSignalChain
	/// has changed. If all changes are possible while gathering no object is produced
	/// (resulting in processing the complete LevelledSignalChain).
	/// </summary>
	public class LevelledSignalChainChangedEventArgsGatherer<T>
	{
		/// <summary>
		/// stores the total number of all collected eventargs
		/// </summary>
		int m_TotalNumberOfGatheredEventArgs;

		/// <summary>
		/// stores the number of all collected eventargs that will be cleared by next CombinedEventArgs
		/// </summary>
		int m_NumberOfGatheredEventArgs;

		/// <summary>
		/// stores if all changes are possible, but without any information which
		/// part of the LevelledSignalChain has changed
		/// </summary>
		bool m_AllChangesPossible;

		/// <summary>
		/// stores if the number of colunms has changed
		/// </summary>
		bool m_NumberOfColumnsChanged;

		/// <summary>
		/// stores the collection of blocks of changed columns
		/// </summary>
		Set<int> m_BlocksOfColumnChanged;

		/// <summary>
		/// stores if the collection of pins of changed blocks 
		/// </summary>
		Set<T> m_PinsOfBlocksChanged;

		/// <summary>
		/// stores the collection of children of changed pins
		/// </summary>
		Set<T> m_ChildrenOfPinsChanged;

		/// <summary>
		/// stores the collection of connections of changed pins
		/// </summary>
		Set<T> m_ConnectionsOfPinsChanged;

		/// <summary>
		/// stores if the collection of pins of changed connections
		/// </summary>
		Set<T> m_PinsOfConnectionChanged;


		/// <summary>
		/// Initialization of all member variables to be ready for gathering again
		/// </summary>
		private void Init()
		{
			// The counters are not touched here; Reset clears only the per-batch count and the
			// total keeps growing.
			m_AllChangesPossible = false;
			m_NumberOfColumnsChanged = false;

			m_BlocksOfColumnChanged = new Set<int>();
			m_PinsOfBlocksChanged = new Set<T>();
			m_ChildrenOfPinsChanged = new Set<T>();
			m_ConnectionsOfPinsChanged = new Set<T>();
			m_PinsOfConnectionChanged = new Set<T>();
		}


		/// <summary>
		/// Helper function to combine information
		/// </summary>
		private void CombineChangeInfo<R>(IFunction<R, bool> f, ref Set<R> set)
		{
			// A null set means "everything in this category may have changed" and absorbs all
			// later additions.
			if (set == null)                                   // no more changes can be added
				return;

			// A null function from the event args carries no detail, so the whole category is
			// marked as changed.
			if (f == null)                                     // AllChangesPossible
			{
				set = null;
				return;
			}

			// Collects the keys mapped to true, i.e. the changed items; the cast requires that
			// every IFunction passed here also implements IRelation.
			IEnumerable<R> changedBlocks = ((IRelation<R, bool>)f).GetRelatedBackward(true);
			if (changedBlocks == null)                         // no changes to add
			{
				// No related keys is treated like missing detail and widens the category to
				// everything.
				set = null;
				return;
			}

			set.Add(changedBlocks);
		}


		/// <summary>
		/// clears all collected changes
		/// </summary>
		public void Reset()
		{
			NumberOfGatheredEventArgs = 0;
			Init();
		}


		/// <summary>
		/// gets or sets the number of gathered eventargs
		/// </summary>
		public int NumberOfGatheredEventArgs
		{
			get
			{
				return m_NumberOfGatheredEventArgs;
			}
			set
			{
				m_NumberOfGatheredEventArgs = value;
			}
		}


		/// <summary>
		/// This method adds an LevelledSignalChainChangedEventArgs object.
		/// </summary>
		/// <param name="eA"></param>
		public void Add(LevelledSignalChainChangedEventArgs<T> eA)
		{
			m_NumberOfGatheredEventArgs++;
			m_TotalNumberOfGatheredEventArgs++;

			// The call is still counted above, so the counts include args that arrived after
			// details were lost.
			if (m_AllChangesPossible)                          // if no more changes can be added then ignore this call
				return;

			if (eA == null)                                    // no details about the changes
			{
				// A null event args means changes are unknown, so every later detail is pointless
				// and is skipped.
				m_AllChangesPossible = true;
				return;
			}

			// combine change's informations

			m_NumberOfColumnsChanged |= eA.NumberOfColumnsChanged;
			CombineChangeInfo(eA.BlocksOfColumnChanged, ref m_BlocksOfColumnChanged);
			CombineChangeInfo(eA.PinsOfBlocksChanged, ref m_PinsOfBlocksChanged);
			CombineChangeInfo(eA.ChildrenOfPinsChanged, ref m_ChildrenOfPinsChanged);
			CombineChangeInfo(eA.ConnectionsOfPinsChanged, ref m_ConnectionsOfPinsChanged);
			CombineChangeInfo(eA.PinsOfConnectionChanged, ref m_PinsOfConnectionChanged);
		}


		/// <summary>
		/// This method produces a combined LevelledSignalChainChangedEventArgs object.
		/// </summary>
		/// <returns>the combined LevelledSignalChainChangedEventArgs object or null if there is no information about the changes</returns>
		public LevelledSignalChainChangedEventArgs<T> CombinedLevelledEventArgs
		{
			get
			{
				LevelledSignalChainChangedEventArgs<T> levelledEventArgs = null;
				// create combined eventargs only if the changes are known,
				// reset the gathered changes in any case
				if (!m_AllChangesPossible)
				{
					// Reading CombinedEventArgs already resets; the outer Reset then runs on an
					// empty state and is harmless.
					levelledEventArgs = new SignalChainLevelledSignalChainChangedEventArgs<T>(CombinedEventArgs);
				}
				// Reading this property consumes the gathered state, so a second read returns an
				// empty result.
				Reset();
				return levelledEventArgs;
			}
		}


		/// <summary>
		/// This method produces a combined SignalChainChangedEventArgs object.
		/// </summary>
		/// <returns>the combined SignalChainChangedEventArgs object or null if there is no information about the changes</returns>
		public SignalChainChangedEventArgs<T> CombinedEventArgs
		{
			get
			{
				SignalChainChangedEventArgs<T> eventArgs = null;
				// create combined eventargs only if the changes are known,
				// reset the gathered changes in any case
				if (!m_AllChangesPossible)
				{
					SimpleSignalChainChangedEventArgs<T> simpleEventArgs = new SimpleSignalChainChangedEventArgs<T>(false);
					// Sets that became null pass through as null, telling consumers to reprocess
					// that whole category.
					simpleEventArgs.SetBlocksOfColumnChanged(m_BlocksOfColumnChanged);
					simpleEventArgs.SetChildrenOfPinsChanged(m_ChildrenOfPinsChanged);
					simpleEventArgs.SetConnectionsOfPinsChanged(m_ConnectionsOfPinsChanged);
					simpleEventArgs.SetNumberOfColumnsChanged(m_NumberOfColumnsChanged);
					simpleEventArgs.SetPinsOfBlocksChanged(m_PinsOfBlocksChanged);
					simpleEventArgs.SetPinsOfConnectionChanged(m_PinsOfConnectionChanged);
					eventArgs = simpleEventArgs;
				}
				Reset();
				return eventArgs;
			}
		}
	}
}
