/*
 * One task sends a storage id to the by-id endpoint; the other fetches a digest, gathers its
 * bucket entries, and sets Xp and StorageId from the highest-xp entry before completing.
 */
using System.Collections.Generic;
using System.Collections;

namespace AppServer
{
	public class GetStorageByIdTask : BaseStorageTask
	{
		
		public GetStorageByIdTask(List<string> fields, string storageId) : base (fields, "/storage/id")
		{
			StorageId = storageId;
		}

		protected override Dictionary<string, object> getPayload ()
		{
			Dictionary<string, object> data = new Dictionary<string, object> ();

			data.Add ("id", StorageId);

			return data;
		}
	}

	public class GetStorageDigest : BaseStorageTask{
		public List<StorageBucketInfo> resultList = new List<StorageBucketInfo>();
		public GetStorageDigest(List<string> fields) : base (fields, "/storage/digest")
		{
		}
		
		protected override void processResult (string result)
		{
			var m = new Commons.StreamingJsonDecoder ();
			var arObj = m.Decode (result) as Dictionary<string,object>;

			var ar = parseAppServerResponse (arObj);
			if (ar.code == AppServerResponse.NO_ERROR) {
				var tmp = ar.payload as ArrayList;
				// Walking the payload backwards leaves resultList in reverse payload order, and
				// entries that convert to null are skipped.
				for(var i = tmp.Count-1; i >= 0; i--)
				{
					var x = (StorageBucketInfo)(tmp[i] as Dictionary<string, object>);
					if(x == null)
					{
						continue;
					}
					resultList.Add(x);
				}
				setMax();
				complete();
			} else {
				processFault ("Failed to fetch storage with code " + ar.code + ". Response text: " + response.Text);
			}
		}

		void setMax()
		{
			// The strict greater-than means the first highest entry wins ties, and if no entry
			// beats 0, Xp becomes 0 with this placeholder's unset storageId.
			StorageBucketInfo info = new StorageBucketInfo{xp=0};
			foreach (var o in resultList) {
				if(o.xp > info.xp){
					info = o;   
				}
			}

			this.Xp = info.xp;
			this.StorageId = info.storageId;
		}
	}
}
