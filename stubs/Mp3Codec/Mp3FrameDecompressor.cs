// Stand-in for Windows' ACM MP3 codec (Msacm32.dll), which NAudio's Mp3FileReader uses by default
// and which this machine lacks: an MP3 frame decompressor that hands each frame on to NLayer's
// managed MPEG decoder and gives 16-bit PCM, as the ACM codec does.
using System;
using NAudio.Wave;
using NLayer;

namespace Mp3Codec
{
    public class Mp3FrameDecompressor : IMp3FrameDecompressor
    {
        readonly MpegFrameDecoder decoder = new MpegFrameDecoder();
        readonly Frame frame = new Frame();
        readonly float[] samples = new float[1152 * 2];

        public Mp3FrameDecompressor(WaveFormat mp3Format)
        {
            OutputFormat = new WaveFormat(mp3Format.SampleRate, 16, mp3Format.Channels);
        }

        public WaveFormat OutputFormat { get; private set; }

        public int DecompressFrame(Mp3Frame mp3Frame, byte[] dest, int destOffset)
        {
            frame.Load(mp3Frame);
            int count = decoder.DecodeFrame(frame, samples, 0);
            for (int i = 0; i < count; i++)
            {
                short v = (short)(Math.Max(-1f, Math.Min(1f, samples[i])) * short.MaxValue);
                dest[destOffset + 2 * i] = (byte)v;
                dest[destOffset + 2 * i + 1] = (byte)(v >> 8);
            }
            return count * 2;
        }

        public void Reset() { decoder.Reset(); }

        public void Dispose() { }

        // One NAudio frame as NLayer reads it: the header's fields, then the bits after the header.
        class Frame : IMpegFrame
        {
            Mp3Frame source;
            int bit;

            public void Load(Mp3Frame mp3Frame) { source = mp3Frame; Reset(); }

            public int SampleRate { get { return source.SampleRate; } }
            public int SampleRateIndex { get { return (source.RawData[2] >> 2) & 3; } }
            public int FrameLength { get { return source.FrameLength; } }
            public int BitRate { get { return source.BitRate; } }
            public int BitRateIndex { get { return source.BitRateIndex; } }
            public NLayer.MpegVersion Version
            {
                get { return source.MpegVersion == NAudio.Wave.MpegVersion.Version1 ? NLayer.MpegVersion.Version1 : source.MpegVersion == NAudio.Wave.MpegVersion.Version2 ? NLayer.MpegVersion.Version2 : NLayer.MpegVersion.Version25; }
            }
            public NLayer.MpegLayer Layer
            {
                get { return source.MpegLayer == NAudio.Wave.MpegLayer.Layer1 ? NLayer.MpegLayer.LayerI : source.MpegLayer == NAudio.Wave.MpegLayer.Layer2 ? NLayer.MpegLayer.LayerII : NLayer.MpegLayer.LayerIII; }
            }
            public MpegChannelMode ChannelMode { get { return (MpegChannelMode)Enum.Parse(typeof(MpegChannelMode), source.ChannelMode.ToString()); } }
            public int ChannelModeExtension { get { return source.ChannelExtension; } }
            public int SampleCount { get { return source.SampleCount; } }
            public bool IsCopyrighted { get { return source.Copyright; } }
            public bool HasCrc { get { return source.CrcPresent; } }
            public bool IsCorrupted { get { return false; } }

            // Reading starts after the 4-byte header and the 2-byte checksum when there is one.
            public void Reset() { bit = (4 + (source.CrcPresent ? 2 : 0)) * 8; }

            public int ReadBits(int count)
            {
                int value = 0;
                for (int i = 0; i < count; i++, bit++)
                {
                    int b = bit >> 3;
                    int v = b < source.RawData.Length ? (source.RawData[b] >> (7 - (bit & 7))) & 1 : 0;
                    value = (value << 1) | v;
                }
                return value;
            }
        }
    }
}
