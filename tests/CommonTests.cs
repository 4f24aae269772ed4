/*
 * Exercises a bounded stack and the reply types that pair a success flag with a message.
 * BooleanReply and its generic form can also carry a result, and BoolResponse is sent through a
 * DataContractSerializer and read back. The merge helpers should join the messages of the replies
 * whose flag matches, one per line, and give null when there is nothing to merge.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using CydaTec.Core.Collections;
using CydaTec.Core.Common;
using Xunit;

namespace CydaTec.Core.Tests
{
    public class CommonTests
    {
        [Fact]
        public void DropoutStack_PopsNewestFirst_DropsOldestWhenFull_AndThrowsWhenEmpty()
        {
            // With capacity 2, pushing a third item drops "a", the oldest, so the pops give "c"
            // and then "b", and a third pop finds the stack empty.
            var stack = new DropoutStack<string>(2);
            stack.Push("a");
            stack.Push("b");
            stack.Push("c");

            Assert.Equal("c", stack.Pop());
            Assert.Equal("b", stack.Pop());
            Assert.Throws<InvalidOperationException>(() => stack.Pop());
        }

        [Fact]
        public void BooleanReply_CarriesFlagMessageAndTypedResult()
        {
            // Both assignments rely on implicit conversions from a reply to bool and to its
            // message string.
            bool success = BooleanReply.True;
            string message = BooleanReply.False("failed");
            Assert.True(success);
            Assert.Equal("failed", message);
            Assert.False(BooleanReply.New(false, "no").Success);
            // Reading True twice gives two distinct instances rather than one shared object.
            Assert.NotSame(BooleanReply.True, BooleanReply.True);

            Assert.Equal(5, BooleanReply<int>.True(5).Result);
            var failed = BooleanReply<int>.False("bad", 3);
            Assert.False(failed.Success);
            Assert.Equal(3, failed.Result);
            BooleanReply<int> typed = BooleanReply<int>.New(true, "ok", 7);
            Assert.Equal(7, typed.Result);

            // The copy constructor takes over Success and Message but not Result, which is left at
            // the default of 0.
            var copy = new BooleanReply<int>(typed);
            Assert.True(copy.Success);
            Assert.Equal("ok", copy.Message);
            Assert.Equal(0, copy.Result);
        }

        [Fact]
        public void BoolResponse_ConvertsAndTravelsAsDataContract()
        {
            bool success = BoolResponse.True;
            Assert.True(success);
            Assert.False(BoolResponse.False("x"));
            Assert.Equal("x", (string)BoolResponse.New(true, "x"));

            var serializer = new DataContractSerializer(typeof(BoolResponse));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, BoolResponse.False("sent"));
            // Writing leaves the stream at its end, so it is rewound before it is read.
            stream.Position = 0;
            var read = (BoolResponse)serializer.ReadObject(stream);

            Assert.False(read.Value);
            Assert.Equal("sent", read.Message);
        }

        [Fact]
        public void MergeReplies_JoinsMatchingMessagesOnePerLine()
        {
            var replies = new[] { BooleanReply.False("a"), BooleanReply.New(true, "x"), BooleanReply.False(""), BooleanReply.False("b") };

            var falses = replies.MergeFalses();
            Assert.False(falses.Success);
            // The false reply with an empty message still adds a line, which gives the blank line
            // between "a" and "b"; the true reply is left out. A list whose false replies all have
            // empty messages gives null instead, as the next test shows.
            Assert.Equal("a" + Environment.NewLine + Environment.NewLine + "b", falses.Message);
            Assert.Equal("x", replies.MergeTrues().Message);
        }

        [Fact]
        public void MergeReplies_GivesNullForNullListOrNothingToMerge()
        {
            Assert.Null(((BooleanReply[])null).MergeFalses());
            Assert.Null(new[] { BooleanReply.False("a") }.MergeTrues());
            Assert.Null(new[] { BooleanReply.False(), BooleanReply.False("") }.MergeFalses());
        }

        [Fact]
        public void MergeResponses_JoinsMatchingMessagesOnePerLine()
        {
            var responses = new[] { BoolResponse.New(true, "a"), BoolResponse.False("x"), BoolResponse.New(true, "b") };

            var trues = responses.MergeTrues();
            // For BoolResponse the merge gives a nullable value, so the flag and the message are
            // read through Value.
            Assert.True(trues.Value.Value);
            Assert.Equal("a" + Environment.NewLine + "b", trues.Value.Message);
            Assert.Equal("x", responses.MergeFalses().Value.Message);
        }

        [Fact]
        public void MergeResponses_GivesNullForNullListOrNothingToMerge()
        {
            Assert.Null(((BoolResponse[])null).MergeTrues());
            // Even though the only response is true, MergeTrues gives null, because a match with
            // no message does not count as something to merge.
            Assert.Null(new[] { BoolResponse.True }.MergeTrues());
            Assert.Null(new[] { BoolResponse.True }.MergeFalses());
        }
    }
}
