/*
 * Sets up per-profile decoding state. It records the source and the profile info and takes the
 * channel count from the info. It then sizes one transfer cache and one offset slot for each entry
 * the source reports.
 */
using System;

namespace Encryption2
{
	internal class ProfileDecoder : IccProfiles.ColorTransformBase
	{
		private int position;
		private int remaining;
		internal ProfileInfo Info;
		internal int ChannelCount;
		internal Pipeline.ChannelLayout Source;
		internal int Extra;
		private readonly int[] offsets;
		private readonly Functions.TransferCache[] caches;
		private readonly Cipher.ProfileSource profileSource;
		private readonly System.Collections.Generic.Dictionary<int, bool[]> flagsByKey = new System.Collections.Generic.Dictionary<int, bool[]>();
		internal ProfileDecoder(Cipher.ProfileSource source, ProfileInfo info)
		{
			// The same source object is stored twice: once typed as a ChannelLayout in Source, and
			// once as a ProfileSource in profileSource.
			this.Source = source;
			this.Info = info;
			this.ChannelCount = info.cdg.cii();
			this.profileSource = source;
			int count = source.__n084fed08b978af4d7d196a74();
			// Both arrays have the source's count; caches start null and offsets start at zero.
			this.caches = new Functions.TransferCache[count];
			this.offsets = new int[count];
		}

		internal static readonly int Version = 2;
		internal static readonly int Revision = 0;
	}
}
