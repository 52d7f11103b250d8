/*
 * Encodes a message, checks the TPacket's compression flag and id, then decodes it and compares
 * fields; compression turns on for a large message and stays off for a small one.
 */
using System.Collections.Generic;
using Xunit;

// The socket protocol's envelope: ThriftUtils turns a message into a TPacket and back.
public class ThriftUtilsTests
{
	[Fact]
	public void ShortMessageComesBackPlain()
	{
		GetMyInfoResponseMessage msg = new GetMyInfoResponseMessage();
		msg.Country_name = "Chile";
		// The negative entry checks that signed longs in a list survive the round trip unchanged.
		msg.Shitlist_ids_resp = new List<long> { 3, -7 };

		TPacket packet = ThriftUtils.EncodeMessage(msg);
		GetMyInfoResponseMessage back = (GetMyInfoResponseMessage)ThriftUtils.DecodeMessage(packet);

		Assert.False(packet.Is_compressed);
		Assert.Equal(19, packet.Msg_id);
		Assert.Equal("Chile", back.Country_name);
		Assert.Equal(new List<long> { 3, -7 }, back.Shitlist_ids_resp);
	}

	[Fact]
	public void LongMessageIsCompressedAndComesBack()
	{
		GetMyInfoResponseMessage msg = new GetMyInfoResponseMessage();
		// 2000 identical characters compress well, so the payload must come out shorter than the
		// text alone.
		msg.Hnu_tutorial_fixed_step = new string('x', 2000);
		msg.Daily_first_play_slot_machine = true;

		TPacket packet = ThriftUtils.EncodeMessage(msg);
		GetMyInfoResponseMessage back = (GetMyInfoResponseMessage)ThriftUtils.DecodeMessage(packet);

		Assert.True(packet.Is_compressed);
		Assert.True(packet.Msg_payload.Length < 2000);
		Assert.Equal(msg.Hnu_tutorial_fixed_step, back.Hnu_tutorial_fixed_step);
		Assert.True(back.Daily_first_play_slot_machine);
	}

	[Fact]
	public void UnknownMessageIdDecodesToNull()
	{
		TPacket packet = new TPacket();
		// No message type has this id, so decoding gives null instead of throwing.
		packet.Msg_id = 999999;
		packet.Msg_payload = new byte[0];

		Assert.Null(ThriftUtils.DecodeMessage(packet));
	}
}
