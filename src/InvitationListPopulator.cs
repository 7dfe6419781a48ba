/*
 * Binds each list row to its listInviteUser entry through the row's InvitationItem component.
 */
using UnityEngine;

public class InvitationListPopulator : InfiniteListPopulator {
	public override void PopulateListItemWithIndex (Transform item, int dataIndex)
	{
		listInviteUser inVal = (listInviteUser)dataList[dataIndex];
		
		item.GetComponent<InvitationItem>().SetInvitationItemData(inVal);
	}
}
