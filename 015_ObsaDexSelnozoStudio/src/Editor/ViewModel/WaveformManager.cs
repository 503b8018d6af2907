using System;
using System.Collections.Generic;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

#pragma warning disable 1591

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// Tracks which clips use each waveform id and the data stored for it. Every public method
    /// except Dispose takes _waveformDataLock.
    /// </summary>
    public class WaveformManager : ViewModelBase
    {
        readonly Dictionary<ObjectId, WaveformData> _waveformDictionary;
        readonly Dictionary<ObjectId, List<MediaViewModel>> _mediaDictionary;
        public IWaveformProvider WaveformProvider { get; set; }
        readonly object _waveformDataLock = new object();

        public WaveformManager( IWaveformProvider waveformProvider )
        {
            _waveformDictionary = new Dictionary<ObjectId, WaveformData>();
            _mediaDictionary = new Dictionary<ObjectId, List<MediaViewModel>>();
  
            WaveformProvider = waveformProvider;
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
      }

        ~WaveformManager()
        {
            Dispose( false );
        }

        protected virtual void Dispose( bool disposing )
        {
            _waveformDictionary.Clear();
            _mediaDictionary.Clear();
        }

        public void ResetAll()
        {
            lock( _waveformDataLock )
            {
                _waveformDictionary.Clear();
                _mediaDictionary.Clear();
            }
        }


        public void AddMedia( MediaViewModel media )
        {
            var id = media.WaveformId;
            // A zero waveform id means no waveform, so such clips are never tracked.
            if( (long)id == 0 )
                return;

            List<MediaViewModel> list;

            lock( _waveformDataLock )
            {
                //first let's track the mediaviewmodel with the waveformid
                if( !_mediaDictionary.ContainsKey( id ) )
                {
                    list = new List<MediaViewModel>();
                    list.Add( media );

                    _mediaDictionary.Add( id, list );
                }
                else
                {
                    list = _mediaDictionary[ id ];
                    // Adding the same clip twice lists it twice, so it needs two RemoveMedia
                    // calls.
                    list.Add( media);
                }

                // Then check if the data is already loaded
                if( !_waveformDictionary.ContainsKey( id ) )
                {
                    // No data yet, so this clip is refreshed when SetWaveformData stores data for
                    // this id.
                    WaveformProvider.LoadWaveform( media.WaveformId );
                }
                else
                {
                    // The data is already present, so only this clip needs refreshing.
                    WaveformProvider.UpdateWaveform( media ); 
                }
            }
        }

        public void RemoveMedia( MediaViewModel media )
        {
            var id = media.WaveformId;
            if( (long)id == 0 )
                return;

            List<MediaViewModel> list;

            lock( _waveformDataLock )
            {
                // lets see if we have one first
                if( !_mediaDictionary.ContainsKey( id ) )
                    return;

                list = _mediaDictionary[ id ];
                list.Remove( media );

                // if that was the last one in the collection, then unload the data
                if( list.Count <=0 )
                {
                    // The last clip is gone, so drop the id and its data. A later AddMedia will
                    // load the data again.
                    _mediaDictionary.Remove( id );
                    _waveformDictionary.Remove( id );
                }
            }
        }

        public void SetWaveformData( ObjectId waveformId, WaveformData waveformData )
        {
            // sanity check
            if( (long)waveformId == 0 )
                return;

            ObjectId id;
            List<MediaViewModel> list;

            lock( _waveformDataLock )
            {
                id = waveformId;

                //lets see if we already have the data loaded and disposed it if needed
                if( !_waveformDictionary.ContainsKey( id ) )
                {
                    _waveformDictionary.Add(id, waveformData );
                }
                else
                {
                    // The old data is disposed, so any instance handed out earlier by
                    // GetWaveformData becomes unusable.
                    _waveformDictionary[id].Dispose();
                    _waveformDictionary[id] = waveformData;
                }

                // If we have any Media loaded with that Waveform ID, we need to update that object as well
                if( _mediaDictionary.ContainsKey( id ) )
                {
                    list = _mediaDictionary[ id ];
                    // UpdateWaveform runs under the lock and must not add or remove clips for this
                    // id, or this enumeration throws.
                    foreach( MediaViewModel m in list )
                    {
                        WaveformProvider.UpdateWaveform( m );
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a zero id or when no data has been set for it.
        /// </summary>
        public WaveformData GetWaveformData( MediaViewModel media )
        {
            lock( _waveformDataLock )
            {
                var id = media.WaveformId;
                if( (long)id == 0 || !_waveformDictionary.ContainsKey( id ) )
                    return null;

                return _waveformDictionary[ id ];
            }
        }

        public void UpdateAllWaveforms()
        {
            lock( _waveformDataLock )
            {
                //for each Waveform ID update every media that uses it
                foreach( KeyValuePair<ObjectId, List<MediaViewModel>> kvp in _mediaDictionary )
                {
                    var list = kvp.Value;
                    // UpdateWaveform must not call AddMedia or RemoveMedia here, because any
                    // change to these collections breaks the enumeration.
                    foreach( MediaViewModel m in list )
                    {
                        WaveformProvider.UpdateWaveform( m );
                    }
                }
            }
        }
    }
}
