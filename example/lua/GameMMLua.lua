GameMMLua = {}

function GameMMLua.loadServerListEnd ()
	print ("GameMMLua: server list arrived late")
end

print ("GameMMLua: entry module running")
return GameMMLua
