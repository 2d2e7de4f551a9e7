/*
 * Persists the chosen episode number in PlayerPrefs, then shows each episode whose id matches it
 * and hides the rest.
 */
using UnityEngine;

public class ManageEpisodes : MonoBehaviour
{
    public Episode[] episodes;
    private int actualEpisode;

    void Start(){
        RefreshEpisodes();
    }

    public void ChangeEpisode(int episodenb){
        PlayerPrefs.SetInt("ActualEpisode",episodenb);
        PlayerPrefs.Save();
        RefreshEpisodes();
    }
    public void RefreshEpisodes(){
        // Defaults to 1 when no episode has been saved yet.
        actualEpisode = PlayerPrefs.GetInt("ActualEpisode",1);
        foreach (Episode episode in episodes){
            // Episodes are matched by id, not by array position.
            if(episode.id == actualEpisode){
                episode.gameObject.SetActive(true);
            }else{
                episode.gameObject.SetActive(false);
            }
        }
    }
}
