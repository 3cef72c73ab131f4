namespace ElviRa.Web.Gadgets.Processors
{
	public class RankToPage
	{
		public int CalculateRankOrdinal(int currentPage, int destinationPage, int totalNumberOfItems, int itemsPerPage, int numberOfItemsBeingMoved)
		{
			// Page numbers are zero-based here: page 2 with 10 per page starts at ordinal 20.
			int rankIdx = destinationPage * itemsPerPage;
			// Figure out if the user is moving the item forward toward a higher rank or backward.
			if (IsMovingForward(destinationPage, currentPage))
			{
				// If the user is moving the item forward then we need to set the rankIdx to the ordinal of the first item on the destination page.
				// This ensures their new rank will be placed at the top of the destination page.
				rankIdx += numberOfItemsBeingMoved - 1;
			}

			// If rankIdx exceeds the total number of items set it to the total item count minus 1.
			// This can happen when the destination page has less items than items per page.
			if (rankIdx >= totalNumberOfItems)
			{
				// With zero items this returns -1.
				rankIdx = totalNumberOfItems - 1;
			}

			return rankIdx;
		}

		private bool IsMovingForward(int destinationPage, int currentPage)
		{
			return destinationPage > currentPage;
		}

		/// <summary>
		/// Moving backward, or staying on the same page, lands at the top; moving forward lands at
		/// the bottom.
		/// </summary>
		public RankPosition DeterminePosition(int currentPage, int destinationPage)
		{
			if (!IsMovingForward(destinationPage, currentPage))
			{
				return RankPosition.Top;
			}

			return RankPosition.Bottom;
		}
	}
}
