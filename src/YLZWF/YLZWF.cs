/*
 * Compresses a byte array into 16-bit codes using a dictionary of byte phrases that grows while
 * the input is read. Decompression rebuilds the bytes by growing an identical dictionary in the
 * same order. LZWFEntry holds one phrase, and LZWFDictionary numbers phrases by insertion order
 * and finds them through checksum buckets. The compressor and the decompressor each build their
 * own dictionary, starting from the 256 single-byte codes. The compressed form begins with an
 * 8-byte header holding the raw length and the byte sum. LZWFTagger places compressed bytes
 * between start and finish byte strings and XORs the body with a repeating key.
 */
using System.Collections.Generic;

// Overview:
// 		This is a custom "LZW-like" compressor/decompressor
//

namespace YLZWF
{
	/// <summary>
	/// One phrase. A dictionary entry uses data and size; the working phrase in the compressor and
	/// decompressor uses data as a buffer and variableSize as its current length.
	/// </summary>
	public class LZWFEntry
	{
		public byte[] data = null;
		public int size = 0;
		/// <summary>
		/// Count of bytes in use when data serves as a growing buffer. It is separate from size so
		/// that the buffer does not have to be reallocated for every appended byte.
		/// </summary>
		public int variableSize = 0;
		public uint checkSum = 0;
		/// <summary>
		/// Equals the entry's position in the dictionary list, so ByIndex(assignedCode) returns
		/// this entry.
		/// </summary>
		public ushort assignedCode = 0;

		/// <summary>
		/// Allocates a new zero-filled buffer of newSize bytes and discards the old contents.
		/// variableSize is left unchanged.
		/// </summary>
		public void SetSize( int newSize )
		{
			size = newSize;
			data = new byte[ size ];
		}

		/// <summary>
		/// Weights each byte by its 1-based position and keeps the sum below 16777215. Example:
		/// bytes 65 and 66 give 1*65 + 2*66 = 197. Because of the weighting, "AB" and "BA" usually
		/// differ.
		/// </summary>
		public void UpdateChecksum()
		{
            checkSum = 0;
			for( int n = 0; n < size; n++ )
			{
				checkSum = (uint) ( ( checkSum + ((ulong) n + 1) * ( (ulong) data[ n ] ) ) % 16777215 );
			}
		}

		/// <summary>
		/// Uses the same formula over the first variableSize bytes. A working phrase therefore gets
		/// the same checksum, and so the same bucket, as a stored entry with equal bytes.
		/// </summary>
		public void UpdateChecksumVariableSize()
		{
			checkSum = 0;
			for( int n = 0; n < variableSize; n++ )
			{
				checkSum = (uint) ( ( checkSum + ((ulong) n + 1) * ( (ulong) data[ n ] ) ) % 16777215 );
			}
		}

		/// <summary>
		/// Performs no bounds check. Callers must leave room in data, otherwise the write throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void AppendVariableSizePhraseCharacter( byte value )
		{
			data[ variableSize ] = value;
			variableSize ++;
		}

		/// <summary>
		/// Compares this entry's fixed size and bytes with the used part of a working phrase.
		/// Lengths must match exactly, so a prefix does not count as a match.
		/// </summary>
		public bool isMatchingToVariableSizePhrase( LZWFEntry phrase )
		{
			if ( size != phrase.variableSize ) return( false );

			for ( int n=0; n<size; n++ )
			{
				if ( data[ n ] != phrase.data[ n ] ) return( false );
			}

			return( true );
		}
	}

	/// <summary>
	/// Phrases kept twice: in list, where the index equals the code, and in hash buckets, which
	/// make lookup by content fast.
	/// </summary>
	public class LZWFDictionary
	{
		List<LZWFEntry> list;

		/// <summary>
		/// The code is the count before insertion, so codes are dense from 0 upward. The checksum
		/// must be computed before bucketing: for example, checksum 197 with 2048 buckets puts the
		/// entry in bucket 197.
		/// </summary>
		public void Append( LZWFEntry entry )
		{
			entry.assignedCode = (ushort) list.Count;
			list.Add( entry );

			entry.UpdateChecksum();

			list_hash_splitted[ (int)( entry.checkSum % (ulong) list_hash_splitted.Count ) ].Add( entry );
		}

		public LZWFEntry ByIndex( int index )
		{
			return( list[ index ] );
		}

		/// <summary>
		/// Empties the list and every bucket but keeps the bucket lists themselves, so later Append
		/// calls still find the same number of buckets.
		/// </summary>
		public void Clear()
		{
            try
            {
                this.list.Clear();
                if ( this.list_hash_splitted != null )
                {
                    for ( int n = 0; n < this.list_hash_splitted.Count; n++ )
                    {
                        this.list_hash_splitted[n].Clear();
                    }
                }
            }
            catch( System.Exception e )
            {
                throw new System.Exception(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		public int Count()
		{
			return( list.Count );
		}

		public LZWFDictionary()
		{
            try
            {
                list = new List<LZWFEntry>();

                // The bucket count. Changing it only moves entries between buckets; it does not
                // change the codes, because both sides compute buckets with the same count.
                int hash_count = 2048;
                list_hash_splitted = new List<List<LZWFEntry>>();

                for ( int n = 0; n < hash_count; n++ )
                {
                    List<LZWFEntry> item = new List<LZWFEntry>();
                    list_hash_splitted.Add( item );
                }
            }
            catch( System.Exception e )
            {
                throw new System.Exception(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + "() - failed\n" + e.Message);
            }
        }

		/// <summary>
		/// Stores a copy of the working phrase's used bytes as a new entry. The copy keeps the
		/// entry unaffected by later changes to the working buffer.
		/// </summary>
		public void CreateNewEntryFromVariableSizePhrase( LZWFEntry phrase )
		{
			LZWFEntry result = new LZWFEntry();
			result.SetSize( phrase.variableSize );

			for( int n=0; n<phrase.variableSize; n++ )
			{
				result.data[n] = phrase.data[n];
			}

			Append( result );
		}

		/// <summary>
		/// Adds the previous phrase followed by the first byte of the entry for code. The
		/// decompressor uses it after a known code so that it adds the same entry the compressor
		/// added one step earlier.
		/// </summary>
		public void CreateNewGrowingEntryFromVariableSizePhrase( int code, LZWFEntry phrase )
		{
			LZWFEntry result = new LZWFEntry();
			result.SetSize( phrase.variableSize + 1 );

			for( int n = 0; n < phrase.variableSize; n++ )
			{
				result.data[ n ] = phrase.data[ n ];
			}

			result.data[ phrase.variableSize ] = this.ByIndex( code ).data[ 0 ];

			Append( result );
		}

		/// <summary>
		/// Adds the phrase followed by its own first byte. This is the only possible content of a
		/// code that the decompressor receives before it has created it.
		/// </summary>
		public void CreateNewSelfIncrementedEntryFromVariableSizePhrase( LZWFEntry phrase )
		{
			LZWFEntry result = new LZWFEntry();
			result.SetSize( phrase.variableSize + 1 );

			for( int n = 0; n < phrase.variableSize; n++ )
			{
				result.data[ n ] = phrase.data[ n ];
			}

			result.data[ phrase.variableSize ] = phrase.data[ 0 ];

			Append( result );
		}

		~LZWFDictionary()
		{
			Clear();

			list = null;

			list_hash_splitted = null;
		}

		List<List<LZWFEntry>> list_hash_splitted;

		/// <summary>
		/// Returns the code of the entry equal to the working phrase, or -1 when there is none. A
		/// single byte maps straight to its code, which relies on InitializeWithStandardCodes
		/// having placed byte n at code n. Longer phrases refresh their checksum and search only
		/// the one matching bucket.
		/// </summary>
		public int GetVariableSizePhraseMatchIndex( LZWFEntry phrase )
		{
			if ( phrase.variableSize == 1 )
			{
				return( (int) phrase.data[ 0 ] );
			}
			phrase.UpdateChecksumVariableSize();
			List<LZWFEntry> list = list_hash_splitted[ (int)( phrase.checkSum % (ulong)list_hash_splitted.Count ) ];

			for( int n = 0; n < list.Count; n ++ )
			{
				LZWFEntry entry = list[ n ];

				if ( entry.isMatchingToVariableSizePhrase( phrase ) == true )
				{
					return( entry.assignedCode );
				}
			}

			return -1;
		}

		/// <summary>
		/// Starts from an empty dictionary, so calling this again after a reset gives the same
		/// codes as at the start.
		/// </summary>
		public void InitializeWithStandardCodes()
		{
			Clear();

			// Every byte value 0 to 255 gets its initial code, so the first added phrase receives
			// code 256.
			for ( int n = 0; n < 256; n++ )
			{
				LZWFEntry entry = new LZWFEntry();
				entry.SetSize( 1 );
				entry.data[ 0 ] = (byte)n;

				this.Append( entry );
			}
		}
	}

	public class LZWFCompressor
	{
		/// <summary>
		/// Written into the code stream to tell the decompressor to restart its dictionary.
		/// Dictionary codes stay below maxDictionaryLength, so a normal code never equals this
		/// value.
		/// </summary>
		public ushort reset_code = 65535;
		/// <summary>
		/// Capacity of the code buffer, in codes per input byte.
		/// </summary>
		public int output_data_factor = 2;
		/// <summary>
		/// When the dictionary reaches this size, Compress emits the pending phrase, writes
		/// reset_code and starts again with the 256 byte codes.
		/// </summary>
		public int maxDictionaryLength = 65531;
		/// <summary>
		/// No phrase longer than this many bytes is emitted as one code; reaching the limit forces
		/// the phrase to be cut at that point.
		/// </summary>
		public int maxPhraseLength = 8192;

		/// <summary>
		/// Greedy scan: the working phrase grows while the dictionary knows it. When it stops being
		/// known, the phrase is added as a new entry, the code of its known prefix is emitted, and
		/// the phrase restarts from the last byte. Example: "ABAB" adds "AB" as code 256 and emits
		/// 65, adds "BA" as 257 and emits 66, then emits 256 at the end, giving codes 65, 66, 256.
		/// Empty input gives only the 8-byte header, with all bytes zero.
		/// </summary>
		public byte[] Compress( byte[] data )
		{
			long chkSumRaw = 0;
			long dataRawLength = data.Length;

			ushort[] compressedBytes = new ushort[ data.Length * this.output_data_factor ];
			int compressedLength = 0;

			LZWFDictionary dictionary = new LZWFDictionary();
			dictionary.InitializeWithStandardCodes();

			LZWFEntry lastPhrase = new LZWFEntry();
			// One spare byte lets the phrase reach maxPhraseLength + 1 bytes before the check
			// below trims it back.
			lastPhrase.SetSize( maxPhraseLength + 1 );

			for( int n = 0, rawDataLength = data.Length; n < rawDataLength; n ++ )
			{
				byte rawChar = data[ n ];
				// The plain sum of all input bytes; only its low 32 bits go into the header.
				chkSumRaw += rawChar;

				if ( dictionary.Count() >= maxDictionaryLength )
				{
					// Flushes the pending phrase before the reset marker, because its code only
					// has meaning under the old dictionary. The current byte is appended
					// afterwards and starts the new phrase.
					ushort lastPhraseCode = (ushort) dictionary.GetVariableSizePhraseMatchIndex( lastPhrase );
					compressedBytes[ compressedLength ] = lastPhraseCode;
					compressedLength ++;

					compressedBytes[ compressedLength ] = this.reset_code;
					compressedLength ++;

					dictionary.InitializeWithStandardCodes();

					lastPhrase.variableSize = 0;
				}

				lastPhrase.AppendVariableSizePhraseCharacter( rawChar );

				// The phrase grew past the longest known match or the length limit: register it, emit
				// the code of the prefix that did match, and restart from the last byte.
				if ( lastPhrase.variableSize > maxPhraseLength || dictionary.GetVariableSizePhraseMatchIndex( lastPhrase ) < 0 ) // ( it's a new phrase )
				{
					dictionary.CreateNewEntryFromVariableSizePhrase( lastPhrase );

					// Dropping the last byte leaves a phrase that was known on the previous step,
					// so its lookup finds a real code.
					lastPhrase.variableSize --;
					ushort lastPhraseCode = (ushort) dictionary.GetVariableSizePhraseMatchIndex( lastPhrase );
					compressedBytes[ compressedLength ] = lastPhraseCode;
					compressedLength ++;

					// The byte that broke the match becomes the one-byte start of the next phrase.
					lastPhrase.data[ 0 ] = lastPhrase.data[ lastPhrase.variableSize ];
					lastPhrase.variableSize = 1;
				}
			}

			// The last phrase is always known to the dictionary, since it would otherwise have
			// been emitted inside the loop.
			if ( lastPhrase.variableSize > 0 )
			{
				ushort lastPhraseCode = (ushort) dictionary.GetVariableSizePhraseMatchIndex( lastPhrase );
				compressedBytes[ compressedLength ] = lastPhraseCode;
				compressedLength ++;
			}

			dictionary = null;
			lastPhrase = null;

			// OUTPUT FORMATTING

			byte[] result = new byte[ compressedLength * 2 + 4 + 4 ];

			// 1. int indicating raw data length
			result[ 0 ] = (byte) ( dataRawLength % 256 );
			// The raw length is written least significant byte first in result[0] to result[3],
			// and the byte sum the same way in result[4] to result[7].
			dataRawLength /= 256;
			result[ 1 ] = (byte) ( dataRawLength % 256 );
			dataRawLength /= 256;
			result[ 2 ] = (byte) ( dataRawLength % 256 );
			dataRawLength /= 256;
			result[ 3 ] = (byte) ( dataRawLength % 256 );

			// 2. checksum ( 4 bytes )
			result[ 4 ] = (byte) ( chkSumRaw % 256 );
			chkSumRaw /= 256;
			result[ 5 ] = (byte) ( chkSumRaw % 256 );
			chkSumRaw /= 256;
			result[ 6 ] = (byte) ( chkSumRaw % 256 );
			chkSumRaw /= 256;
			result[ 7 ] = (byte) ( chkSumRaw % 256 );

			for ( int n = 0; n < compressedLength; n++ )
			{
				// Each code is written most significant byte first, unlike the little-endian
				// header.
				result[ 8 + n * 2 ] = (byte) ( compressedBytes[ n ] / 256 );
				result[ 8 + n * 2 + 1 ] = (byte) ( compressedBytes[ n ] % 256 );
			}

			compressedBytes = null;
			compressedLength = 0;

			return( result );
		}
	}

	public class LZWFDecompressor
	{
		public ushort reset_code = 65535;
		public int maxDictionaryLength = 65531;
		public int maxPhraseLength = 8192;

		/// <summary>
		/// Reads the header, splits the rest into big-endian codes and rebuilds the dictionary step
		/// by step while writing phrases into an output array sized from the header length. For the
		/// codes 65, 66, 256: 65 writes "A"; 66 writes "B" and adds "AB" as 256; 256 writes "AB"
		/// and adds "BA". The result is "ABAB".
		/// </summary>
		public byte[] Decompress( byte[] data )
		{
			// 1. DATA PARSING

			if ( data == null || data.Length < 4 + 4 )
			{
				throw new System.Exception( "invalid data length" );
			}

			// Despite its name, this first header value is the raw data length; the value in bytes
			// 4 to 7 is the byte sum.
			long chkSumRawSource = (long) data[ 0 ] + (long) data[ 1 ] * 256 + (long) data[ 2 ] * 256 * 256 + (long) data[ 3 ] * 256 * 256 * 256;
            long chkSumRaw = (long) data[ 4 ] + (long) data[ 5 ] * 256 + (long) data[ 6 ] * 256 * 256 + (long) data[ 7 ] * 256L * 256L * 256L;

            long chkSumRawTest = 0;

            // Integer division ignores a trailing odd byte.
            ushort[] compressedBytes = new ushort[ ( data.Length - 4 - 4 ) / 2 ];
            int compressedLength = compressedBytes.Length;

            // Rejects a header length greater than the number of codes multiplied by
            // maxPhraseLength + 1, before that length is used to allocate the output array.
            if ( chkSumRawSource > (long) compressedLength * ( (long) maxPhraseLength + 1 ) )
            {
                throw new System.Exception( "invalid raw data length " + chkSumRawSource.ToString() );
            }

            byte[] result = new byte[ chkSumRawSource ];
            int resultLength = 0;
			for ( int n = 0; n < compressedLength; n++ )
			{
				compressedBytes[ n ] = (ushort) ( (ushort) data[ 8 + n * 2 ] * 256 + (ushort) data[ 8 + n * 2 + 1 ] );
			}

			LZWFDictionary dictionary = new LZWFDictionary();
			dictionary.InitializeWithStandardCodes();

			LZWFEntry lastPhrase = new LZWFEntry();
			lastPhrase.SetSize( maxPhraseLength );

			for ( int n = 0; n < compressedLength; n++ )
			{
				ushort code = compressedBytes[ n ];

				if ( code == this.reset_code )
				{
					dictionary.InitializeWithStandardCodes();
					lastPhrase.variableSize = 0;
				}
				else
				{
					// A code equal to the next free code refers to an entry the compressor created
					// on the step it emitted it. It must be the previous phrase plus that phrase's
					// first byte. Anything further ahead, or such a code with no previous phrase,
					// cannot be produced by Compress.
					if ( dictionary.Count() <= code ) // "KwKw" case, when w = wx; then wxw = ww
					{
						if ( code != dictionary.Count() || lastPhrase.variableSize <= 0 )
						{
							throw new System.Exception( "invalid code " + code.ToString() );
						}

						// The entry has to be created before ByIndex(code) is called, because that
						// call reads it.
						dictionary.CreateNewSelfIncrementedEntryFromVariableSizePhrase( lastPhrase );

						LZWFEntry phraseEntry = dictionary.ByIndex( code ); // uses new entry from the recently created vairiable-size phrase
                        if ( phraseEntry.size > result.Length - resultLength )
                        {
                            throw new System.Exception( "invalid data, output exceeds raw data length" );
                        }
                        for ( int o = 0; o < phraseEntry.size; o++ )
                        {
                            chkSumRawTest += phraseEntry.data[ o ];
                            result[ resultLength ] = phraseEntry.data[ o ];
                            resultLength ++;
                        }
                    }
                    else
                    {
                        LZWFEntry phraseEntry = dictionary.ByIndex( code );
                        if ( phraseEntry.size > result.Length - resultLength )
                        {
                            throw new System.Exception( "invalid data, output exceeds raw data length" );
                        }
                        for ( int o = 0; o < phraseEntry.size; o++ )
                        {
                            chkSumRawTest += phraseEntry.data[ o ];
                            result[ resultLength ] = phraseEntry.data[ o ];
                            resultLength ++;
                        }

                        // A phrase follows the previous one only if there was a previous phrase.
                        // After a start or a reset_code there is none, and nothing is added.
                        if ( lastPhrase.variableSize > 0 ) // "KwK" case, when w = wxw; then wxwx = wwx( first char of w )
                        {
                            dictionary.CreateNewGrowingEntryFromVariableSizePhrase( code, lastPhrase );
                        }
                    }

					// The phrase just written becomes the previous phrase for the next code. Its
					// bytes are copied so that later entries are built from a stable buffer.
					LZWFEntry phrase = dictionary.ByIndex( code );
					if ( phrase.size > lastPhrase.size )
					{
						throw new System.Exception( "invalid data, phrase too long" );
					}
					lastPhrase.variableSize = phrase.size;
					byte[] values = phrase.data;
					for( int o = 0; o < lastPhrase.variableSize; o ++ )
					{
						lastPhrase.data[ o ] = values[ o ];
					}
				}
			}

			// Compares the low 32 bits of the plain byte sum of the output to the header value;
			// reordered bytes would pass this check.
			if ( chkSumRaw != ( chkSumRawTest & 0xFFFFFFFFL ) )
			{
				throw new System.Exception( "invalid checksum, expected " + chkSumRaw.ToString() + ", received " + chkSumRawTest.ToString() );
			}

			compressedBytes = null;
			dictionary = null;
			lastPhrase = null;

			return( result );
		}
	}

	public class LZWFTagger
	{
		/// <summary>
		/// Keeps only the low 8 bits of each character: 'A' (65) stays 65, while a character with
		/// value 321 becomes 65.
		/// </summary>
		public byte[] StringBin( string s )
		{
			byte[] result = new byte[ s.Length ];

			for( int n = 0; n < result.Length; n ++ )
			{
				result[ n ] = (byte) ( s[ n ] % ( 1 << 8 ) );
			}

			return( result );
		}

		/// <summary>
		/// Output layout: tag_start bytes, then each data byte XORed with key[n mod key length],
		/// then tag_finish bytes. Because XOR undoes itself, applying the same key again restores
		/// the data.
		/// </summary>
		public byte[] Tag( byte[] data, byte[] tag_start, byte[] tag_finish, byte[] key )
		{
			byte[] result = new byte[ data.Length + tag_start.Length + tag_finish.Length ];

			int r = 0;

			for ( int n = 0; n < tag_start.Length; n ++ )
			{
				result[ r ] = tag_start[ n ];
				r ++;
			}

			for ( int n = 0; n < data.Length; n ++ )
			{
				result[ r ] = (byte) ( ( (int) data[ n ] ) ^ ((int) key[ n % key.Length ]));
				r++;
			}

			for ( int n = 0; n < tag_finish.Length; n ++ )
			{
				result[ r ] = tag_finish[ n ];
				r ++;
			}

			return( result );
		}

		public byte[] TagS( byte[] data, string tag_start, string tag_finish, string key )
		{
			byte[] bin_tag_start = StringBin( tag_start );
			byte[] bin_tag_finish = StringBin( tag_finish );
			byte[] bin_key = StringBin( key );

			return( Tag( data, bin_tag_start, bin_tag_finish, bin_key ) );
		}

		/// <summary>
		/// Skips tag_start.Length bytes and ignores the last tag_finish.Length bytes; the tag bytes
		/// themselves are not compared. The key position starts at 0 for the first body byte, as in
		/// Tag, so the XOR lines up.
		/// </summary>
		public byte[] Untag( byte[] data, byte[] tag_start, byte[] tag_finish, byte[] key )
		{
			byte[] result = new byte[ data.Length - tag_start.Length - tag_finish.Length ];

			int r = tag_start.Length;

			for ( int n = 0; n < result.Length; n ++ )
			{
				result[ n ] = (byte)( ( (int) data[ r ] ) ^ ( (int) key[ n % key.Length ]) );
				r++;
			}

			return( result );
		}

		public byte[] UntagS( byte[] data, string tag_start, string tag_finish, string key )
		{
			byte[] bin_tag_start = StringBin( tag_start );
			byte[] bin_tag_finish = StringBin( tag_finish );
			byte[] bin_key = StringBin( key );

			return( Untag( data, bin_tag_start, bin_tag_finish, bin_key ) );
		}

		/// <summary>
		/// Compresses first and then tags. DecompressAndUntag reverses these steps in the opposite
		/// order, and it needs the same tags and key.
		/// </summary>
		public byte[] CompressAndTag( byte[] data, byte[] tag_start, byte[] tag_finish, byte[] key )
		{
			LZWFCompressor zip = new LZWFCompressor();

			byte[] aux = zip.Compress( data );

			return( Tag( aux, tag_start, tag_finish, key ) );
		}

		public byte[] CompressAndTagS( byte[] data, string tag_start, string tag_finish, string key )
		{
			return( CompressAndTag( data, StringBin( tag_start ), StringBin( tag_finish ), StringBin( key ) ) );
		}

		/// <summary>
		/// Untagging must come first, since Decompress expects the raw 8-byte header at offset 0.
		/// </summary>
		public byte[] DecompressAndUntag( byte[] data, byte[] tag_start, byte[] tag_finish, byte[] key )
		{
			byte[] aux = Untag( data, tag_start, tag_finish, key );

			LZWFDecompressor zip = new LZWFDecompressor();
			byte[] result = zip.Decompress( aux );

			aux = null;

			return( result );
		}

		public byte[] DecompressAndUntagS( byte[] data, string tag_start, string tag_finish, string key )
		{
			return( DecompressAndUntag( data, StringBin( tag_start ), StringBin( tag_finish ), StringBin( key ) ) );
		}
	}
}
