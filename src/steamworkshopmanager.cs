/*
 * Publishes a new Steam Workshop item in two asynchronous steps. newitem asks Steam to create an
 * item, and when that completes OnCreateItemResult stores the returned published file ID, opens an
 * update handle and has OnUpdateItem set title, description, visibility, content folder and
 * preview image before submitting. Both call results are created in OnEnable, so newitem works
 * only after OnEnable has run with Steam initialized.
 */
using UnityEngine;
using Steamworks;

public class steamworkshopmanager : MonoBehaviour
{

	private CallResult<CreateItemResult_t> OnCreateItemResultCallResult;
	private CallResult<SubmitItemUpdateResult_t> OnSubmitItemUpdateResultCallResult;

	CGameID m_GameID;
	UGCUpdateHandle_t m_UGCUpdateHandle;

	AppId_t appid;
	PublishedFileId_t PublishedFileId;

	void OnEnable()
	{

		if (!SteamManager.Initialized)
		{
			return;
		}
		m_GameID = new CGameID(SteamUtils.GetAppID());

		OnCreateItemResultCallResult = CallResult<CreateItemResult_t>.Create(OnCreateItemResult);
		OnSubmitItemUpdateResultCallResult=CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItemUpdateResult);

		appid = new AppId_t (474830);

	}


	void newitem()
	{
		SteamAPICall_t hSteamAPICall=SteamUGC.CreateItem (appid, EWorkshopFileType.k_EWorkshopFileTypeFirst);
		// Binding the call handle routes the CreateItem completion to OnCreateItemResult.
		OnCreateItemResultCallResult.Set (hSteamAPICall);
	}

	void OnCreateItemResult(CreateItemResult_t pCallback, bool bIOFailure){

		if (!SteamManager.Initialized)
		{
			return;
		}

		if (pCallback.m_eResult == EResult.k_EResultOK) {
			Debug.Log ("id created:"+pCallback.m_nPublishedFileId);
			PublishedFileId = pCallback.m_nPublishedFileId;
			// The update handle is kept in a field because OnUpdateItem reads it from there
			// instead of taking it as a parameter.
			m_UGCUpdateHandle = SteamUGC.StartItemUpdate (appid, PublishedFileId);
			OnUpdateItem ();

		} else {
			Debug.Log ("id creation failed,"+pCallback.m_eResult);

		}


	}


	void OnUpdateItem(){


		SteamUGC.SetItemTitle (m_UGCUpdateHandle, "titletest");
		SteamUGC.SetItemDescription (m_UGCUpdateHandle, "descriptiontest");
		SteamUGC.SetItemVisibility (m_UGCUpdateHandle,ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);

		// Content is a folder path under StreamingAssets, not a single file.
		SteamUGC.SetItemContent (m_UGCUpdateHandle, Application.streamingAssetsPath + "/user_Data/CustomLevels");
		SteamUGC.SetItemPreview (m_UGCUpdateHandle, Application.streamingAssetsPath + "/user_Data/preview.png");
		SteamAPICall_t hSteamAPICall=SteamUGC.SubmitItemUpdate( m_UGCUpdateHandle, "changenote");
		OnSubmitItemUpdateResultCallResult.Set (hSteamAPICall);
		Debug.Log ("submititem");


	}

	void OnSubmitItemUpdateResult(SubmitItemUpdateResult_t pCallback, bool bIOFailure){
		// Only the submit result code is logged.
		Debug.Log (pCallback.m_eResult);

	}

}
