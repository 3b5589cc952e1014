using System.Linq;
using System.Text;
using TELRAVIO.GARDATIA;
using Xunit;

namespace TELRAVIO.Tests
{
    /// <summary>The G data helpers.</summary>
    public class GDataTests
    {
        [Fact]
        public void ReadersTakeTheBigEndianLayoutsOfGData()
        {
            // Only the 64 header bytes are kept. GFile wrote one 8-byte record, so the G size
            // field reads 8.
            byte[] head = PatternTests.GFile(PatternTests.G(0x00, 0, 30, 300, 0)).Take(64).ToArray();
            head[8] = 0x01; head[11] = 0x02;   // GA data size 0x01000002
            stHead header = new stHead();

            header.CopyFromByteArray(head);

            // Table number 2 and thickness 15 are the low bytes written at header offsets 43 and
            // 51. The version is the four ASCII bytes at 60.
            Assert.Equal(new object[] { (ushort)8, 0x01000002u, (short)2, (short)15, "X120" },
                         new object[] { header.ushGSize, header.uinGADataSize, header.shtTableNo, header.shtPfRevise, Encoding.ASCII.GetString(header.bytVersion) });

            // Bytes 01 2C give X = 0x012C = 300, and FF 38 give Y = 0xFF38 = -200 as a signed
            // short.
            GAData ga = GAData.FromByteArray(new byte[] { 0x01, 0x02, 0x01, 0x2C, 0xFF, 0x38 }).Single();
            Assert.Equal(new object[] { (byte)1, (byte)2, (short)300, (short)-200 }, new object[] { ga.Control, ga.ZPos, ga.XPos, ga.YPos });

            // an ordinary record swaps the bytes of X and Y, a table number record (01 20) the pitch and speed, 01 1C only Y
            GData[] g = GData.FromByteArray(new byte[] { 0x00, 1, 2, 3, 4, 5, 6, 7, 0x01, 0x20, 2, 3, 4, 5, 6, 7, 0x01, 0x1C, 2, 3, 4, 5, 6, 7 });
            Assert.Equal(new[] { "00 01 02 03 05 04 07 06", "01 20 03 02 04 05 06 07", "01 1C 02 03 04 05 07 06" },
                         g.Select(r => string.Join(" ", new[] { r.Command0, r.Command1, r.Command2, r.Command3, r.Command4, r.Command5, r.Command6, r.Command7 }.Select(b => b.ToString("X2")))));

            // The high byte comes first, so 0x12, 0x34 reads as 0x1234.
            TaiouData taiou = TaiouData.FromByteArray(new byte[] { 0x12, 0x34 }).Single();
            Assert.Equal(0x1234, taiou.FullValue);
        }

        [Fact]
        public void MakeParameterReadsMovesAndBothCodeModes()
        {
            // a move: STT, need-mode 0x04, zigzag; joint, T1 0x08, CS 3; speed 10, length 30; X 300, Y -200
            GPara move = GPara.MakeParameter(new GData { Command0 = 0xC6, Command1 = 0x8B, Command2 = 10, Command3 = 30, Command4 = 0x2C, Command5 = 0x01, Command6 = 0x38, Command7 = 0xFF });
            // 0xC6 is 0x80 + 0x40 + 0x04 + 0x02, and 0x8B is 0x80 + 0x08 + 0x03. X and Y are read
            // low byte first here: 2C 01 is 300 and 38 FF is -200.
            Assert.Equal(new object[] { (byte)0x40, (byte)0x04, (byte)0x02, (byte)0x80, (byte)0x08, (byte)0x03, (short)10, (short)30, (short)300, (short)-200 },
                         new object[] { move.mincd, move.minme, move.mzgzg, move.mtunagi, move.mtjof, move.mmecs, move.mswsp, move.mstln, move.mlstx, move.mlsty });

            // first code mode (0x20): a start tie, marked as custom
            GPara tie = GPara.MakeParameter(new GData { Command0 = 0x01, Command1 = 0x24, Command2 = 3, Command3 = 4 });
            // Command2 and Command3 land in mstom and mssti, and metom stays 0.
            Assert.Equal(new object[] { (byte)0x24, (short)3, (short)4, (short)0 }, new object[] { tie.mincd, tie.mstom, tie.mssti, tie.metom });

            // second code mode: the code and a displacement
            GPara code = GPara.MakeParameter(new GData { Command0 = 0x01, Command1 = 0x45, Command2 = 0x2C, Command3 = 0x01, Command4 = 0x38, Command5 = 0xFF });
            // 0x45 is the 0x40 mode bit plus code 0x05, which mincd keeps. X and Y are again low
            // byte first, giving 300 and -200.
            Assert.Equal(new object[] { (byte)0x05, (short)300, (short)-200 }, new object[] { code.mincd, code.mlstx, code.mlsty });
        }
    }
}
