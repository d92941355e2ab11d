/*
 * Checks that an FBRequestsList keeps its requests across three encodings: the ToEncode form sent
 * through JSON text, a binary stream and the tilde-and-pipe text code. Two lists count as the same
 * when each entry, in order, gives the same ToEncode output.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Commons;
using Xunit;

public class FBRequestsTests
{
	/// <summary>
	/// Both requests are stamped from the current timestamp, ten seconds apart, so the text decoder
	/// keeps them for their age.
	/// </summary>
	static FBRequestsList TwoRequests()
	{
		FBRequestsList list = new FBRequestsList();
		int now = GJCommon.current_timestamp;
		list.list.Add(new FBRequest { data = "gift", date = now - 10, request_id = "r1", receiver_id = "me", sender_id = "ann", req_time = now - 10 });
		list.list.Add(new FBRequest { data = "help", date = now, request_id = "r2", receiver_id = "me", sender_id = "bob", req_time = now });
		return list;
	}

	static void AssertSameRequests(FBRequestsList expected, FBRequestsList actual)
	{
		Assert.Equal(expected.list.Count, actual.list.Count);
		for (int i = 0; i < expected.list.Count; i++)
		{
			Assert.Equal(expected.list[i].ToEncode(), actual.list[i].ToEncode());
		}
	}

	[Fact]
	public void RequestsSurviveDictionariesBinaryAndTextCode()
	{
		FBRequestsList sent = TwoRequests();

		// Through JSON, as the dictionaries are stored.
		FBRequestsList decoded = new FBRequestsList();
		ArrayList json = (ArrayList)new StreamingJsonDecoder().Decode(new StreamingJsonEncoder().Encode(sent.ToEncode()));
		decoded.ToDecode(json);
		AssertSameRequests(sent, decoded);

		MemoryStream stream = new MemoryStream();
		sent.ToBinary(new BinaryWriter(stream));
		// The reader starts where the writer began in the same stream.
		stream.Position = 0;
		FBRequestsList binary = new FBRequestsList();
		binary.FromBinary(new BinaryReader(stream));
		AssertSameRequests(sent, binary);

		FBRequestsList coded = new FBRequestsList();
		coded.FromGJCode(sent.ToGJCode());
		AssertSameRequests(sent, coded);
		Assert.True(coded.HasRequestWithId("r2"));
		Assert.False(coded.HasRequestWithId("r3"));
	}

	[Fact]
	public void TextCodeDropsOldAndShortEntriesAndEmptyTextClears()
	{
		int now = GJCommon.current_timestamp;
		FBRequestsList list = TwoRequests();
		// Entries are split by pipes and fields by tildes; a full entry has six fields, the last
		// being the timestamp. The first entry is 259201 seconds old, the second has only three
		// fields, and the third is 259000 seconds old. Afterwards only one entry remains, r1, so
		// r2 from the earlier list is gone.
		list.FromGJCode("old~1~r0~me~ann~" + (now - 259201) + "|short~1~r9|ok~1~r1~me~ann~" + (now - 259000));
		Assert.Equal("r1", Assert.Single(list.list).request_id);
		// Decoding that kept an entry leaves the list needing a save; empty text clears that.
		Assert.True(list.NeedSave());
		list.FromGJCode("");
		Assert.False(list.NeedSave());
	}
}
